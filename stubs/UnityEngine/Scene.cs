// Stand-in for UnityEngine.SceneManagement (the Unity engine is not available here): reloading rebuilds the scene through Engine.SceneBuilder at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get { return "Main"; } }
        public int buildIndex { get { return 0; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(); }
        public static void LoadScene(string sceneName) { Engine.RequestScene(); }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(); }
    }
}

// Only named by a using directive in the game code; nothing of uGUI is called.
namespace UnityEngine.UI
{
    static class Unused { }
}
