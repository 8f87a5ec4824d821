using SimpleJSON;
using UnityEngine;

// How often each user has seen each game's tutorial, kept in PlayerPrefs "@TutCount" as
// {userId: {GAME: count}}; the tutorials' Cancel writes 1 there, so a tutorial plays once.
public static class Tutorial
{
    const string KEY = "@TutCount";
    const int MAX_COUNT = 1;

    public static bool CanPlayTutorial(GameCode game)
    {
        JSONNode data = JSON.Parse(PlayerPrefs.GetString(KEY, "{}"));
        return data[Mine.Id.ToString()][game.ToString()].AsInt < MAX_COUNT;
    }

    public static void IncTutorialCount(GameCode game)
    {
        JSONNode data = JSON.Parse(PlayerPrefs.GetString(KEY, "{}"));
        string user = Mine.Id.ToString();
        JSONClass counts = data[user].AsObject;
        counts[game.ToString()] = new JSONData(counts[game.ToString()].AsInt + 1);
        data[user] = counts;
        PlayerPrefs.SetString(KEY, data.ToString());
    }
}
