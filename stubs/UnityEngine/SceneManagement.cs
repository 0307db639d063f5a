// Stand-in of the Unity engine (not Unity itself): loading a scene runs the builder the host registered under its name.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame every object not kept by DontDestroyOnLoad goes and the scene is built.</summary>
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
    }
}
