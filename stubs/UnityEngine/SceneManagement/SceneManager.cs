// Stand-in for UnityEngine.SceneManagement: scenes are built from the host's Scenes folder at the end of the frame.
using System.IO;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineLoop.activeScene };
        }

        /// <summary>
        /// Replaces the scene at the end of this frame; a scene that isn't there is logged and skipped.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (Exists(sceneName))
            {
                EngineLoop.RequestScene(sceneName);
            }
        }

        /// <summary>
        /// Null for a scene that isn't there, as in Unity.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Exists(sceneName))
            {
                return null;
            }
            AsyncOperation operation = new AsyncOperation { sceneName = sceneName };
            EngineLoop.RequestSceneAsync(operation);
            return operation;
        }

        static bool Exists(string sceneName)
        {
            if (File.Exists(EngineLoop.SceneFile(sceneName)))
            {
                return true;
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return false;
        }
    }
}
