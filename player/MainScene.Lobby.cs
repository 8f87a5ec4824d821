using UnityEngine;

// The main scene's lobby data: what the wiring cannot know (prefabs, list sizes, values).
public static partial class MainScene
{
    static void LobbyData(GameController game)
    {
    }
}
