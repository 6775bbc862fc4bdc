// Stand-in for the Unity engine: scenes (a load runs at the end of the frame and calls the builder from Engine.SceneBuilders).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => true;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingScene = sceneName;
            return Engine.pendingOp = new AsyncOperation();
        }
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
