// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the load happens at the start of the
// next frame, through the builder the host registered under that name.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
    }
}
