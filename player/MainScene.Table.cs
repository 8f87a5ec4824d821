using UnityEngine;

// The main scene's table data: what the wiring cannot know (prefabs, list sizes, values).
public static partial class MainScene
{
    static void TableData(GameController game)
    {
    }
}
