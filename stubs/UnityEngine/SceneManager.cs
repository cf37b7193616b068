// Part of the stand-in for the Unity engine: SceneManager (scenes are built by the host's Engine.Scenes table).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Done at the end of the frame (at once outside a frame): the roots not kept by DontDestroyOnLoad
        // are destroyed and the named scene is built and woken.
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return new AsyncOperation(sceneName);
        }
    }
}
