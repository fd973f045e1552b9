// Stand-in for UnityEngine.SceneManagement's SceneManager and Scene: a scene is Scenes/<name>.layout; loading it destroys every
// root object that is not DontDestroyOnLoad and builds the new one (at the end of the frame, as Unity does).
using System.IO;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string m_Name;

        internal Scene(string name)
        {
            m_Name = name;
        }

        public string name
        {
            get { return m_Name ?? ""; }
        }
    }

    public static class SceneManager
    {
        // The last scene loaded ("" before the first).
        public static Scene GetActiveScene()
        {
            return new Scene(EngineLoop.activeScene);
        }

        public static void LoadScene(string sceneName)
        {
            if (Exists(sceneName))
            {
                EngineLoop.QueueSceneLoad(sceneName, null);
            }
        }

        // progress climbs to 0.9 over a few frames; then, once allowSceneActivation is true, the scene loads at the end of the
        // frame and isDone turns true (progress 1). null for a scene that does not exist.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Exists(sceneName))
            {
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            EngineLoop.QueueSceneLoad(sceneName, operation);
            return operation;
        }

        private static bool Exists(string sceneName)
        {
            if (File.Exists(EngineLoop.ScenePath(sceneName)))
            {
                return true;
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: there is no " + EngineLoop.ScenePath(sceneName));
            return false;
        }
    }
}
