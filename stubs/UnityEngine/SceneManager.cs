// Stand-in for UnityEngine.SceneManagement.SceneManager. Scenes are not files here: LoadScene takes
// effect at the end of the current frame, destroying the scene's objects (DontDestroyOnLoad ones stay)
// and asking the host's SceneLoader to build the new scene's root controller.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static string pending;

        /// <summary>Set by the host (play/, tests): builds the scene of that name.</summary>
        public static Action<string> SceneLoader;

        static SceneManager()
        {
            EngineLoop.EndOfFrame += LoadPending;
        }

        public static void LoadScene(string sceneName) => pending = sceneName;

        static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            EngineLoop.Clear(false);
            SceneLoader?.Invoke(name);
        }
    }
}
