// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are builders registered by the host
// (Engine.RegisterScene); a load destroys what is not kept, builds the scene and raises sceneLoaded.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return Engine.activeScene; }
        public static void LoadScene(string sceneName) { Engine.pendingLoad = (Engine.SceneIndex(sceneName), null); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.pendingLoad = (Engine.SceneIndex(sceneName), op);
            return op;
        }

        internal static void Loaded(Scene scene)
        {
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(scene, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
        internal static void Clear() { sceneLoaded = null; }
    }
}
