// Stand-in for the Unity engine: scenes (a load runs at the end of the frame and calls the builder from Engine.SceneBuilders).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
