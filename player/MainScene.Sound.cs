using UnityEngine;

// The sound controller's clips (its Source, an AudioSource, comes from the scene wiring) and the mini
// games' tutorials.
public static partial class MainScene
{
    static void SoundData()
    {
        SoundController sound = GameObject.Find("SoundController").GetComponent<SoundController>();
        foreach (System.Reflection.FieldInfo field in typeof(SoundController).GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(sound, new AudioClip { name = field.Name });
    }

    // A mini game's first-open tutorial: its game, two steps and the cancel button, hidden until it plays.
    static void MiniTutorial(LinearTutorial tutorial, GameCode game)
    {
        tutorial.Game = game;
        tutorial.Tutorials = new[] { Icon(tutorial.gameObject, "Tutorial0"), Icon(tutorial.gameObject, "Tutorial1") };
        // Where the wiring ran first, its empty CancelTut gives way to the button.
        if (tutorial.CancelTut != null)
            Object.DestroyImmediate(tutorial.CancelTut);
        tutorial.CancelTut = Icon(tutorial.gameObject, "CancelTut");
        EventDelegate.Set(tutorial.CancelTut.AddComponent<UIButton>().onClick, tutorial.Cancel);
        foreach (GameObject step in tutorial.Tutorials)
            step.SetActive(false);
        tutorial.CancelTut.SetActive(false);
    }
}
