// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are builders registered by the host
// (Engine.RegisterScene); a load destroys what is not kept, builds the scene and raises sceneLoaded.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
        public bool isLoaded { get { return name != null; } }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return Engine.activeScene; }
        public static void LoadScene(string sceneName) { LoadScene(Engine.SceneIndex(sceneName)); }
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingLoad = (Index(sceneBuildIndex), null); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(Engine.SceneIndex(sceneName)); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Engine.pendingLoad = (Index(sceneBuildIndex), op);
            return op;
        }
        static int Index(int i)
        {
            if (i < 0 || i >= Engine.scenes.Count) throw new ArgumentException("Scene index " + i + " is not registered");
            return i;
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
