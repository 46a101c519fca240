// Stand-in for the Unity engine (UnityEngine): Engine, the host side that Unity's player does: it keeps the live
// objects, sends the script messages, runs frames at a fixed step, loads scenes from registered builders, feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FixedStep = 0.02f;
        public static string PrefsFolder;
        public static string PlayerName;
        public static TextWriter Out = Console.Out;
        public static TextWriter Log = Console.Error;

        internal static event Action PhysicsStep;   // the physics part steps here, once a frame, after FixedUpdate
        internal static event Action Resetting;     // parts with their own state forget it here

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double time)> doomed = new List<(Object, double)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static Scene activeScene;
        internal static (int index, AsyncOperation op)? pendingLoad;
        internal static bool building, atEndOfFrame;
        static bool quit;
        public static bool HasQuit { get { return quit; } }
        static readonly List<Action> answers = new List<Action>();

        // the SDK stand-ins answer on the next frame, as the SDKs answer from their own threads
        public static void Later(Action answer) { answers.Add(answer); }

        public static void RegisterScene(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i >= 0) scenes[i] = (name, build); else scenes.Add((name, build));
        }
        public static void Boot(string scene) { LoadNow(SceneIndex(scene)); }

        public static IEnumerable<GameObject> Objects { get { return objects.FindAll(o => !o.destroyed); } }

        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in Tree(go))
            {
                g.prefab = true;
                objects.Remove(g);
                foreach (Component c in g.components) if (c is Behaviour b) behaviours.Remove(b);
            }
            return go;
        }

        public static void Touch(TouchPhase phase, Vector2 position) { Input.Feed(phase, position); }
        public static void Key(KeyCode key) { Input.Feed(key); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FixedStep);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            WWW.Pace();
            Time.Advance();
            Input.BeginFrame();
            if (pendingLoad.HasValue) LoadPending();
            for (int pass = 0; pass < 4 && StartNew(); pass++) { }
            if (Time.timeScale > 0f)
            {
                Each("FixedUpdate");
                PhysicsStep?.Invoke();
            }
            Each("Update");
            Action[] now = answers.ToArray();
            answers.Clear();
            foreach (Action answer in now) answer();
            RunCoroutines();
            Each("LateUpdate");
            atEndOfFrame = true;
            RunCoroutines();
            atEndOfFrame = false;
            DestroyDue();
            Input.EndFrame();
        }

        public static void Quit()
        {
            if (quit) return;
            quit = true;
            foreach (Behaviour b in behaviours.ToArray()) if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear();
            behaviours.Clear();
            foreach (Coroutine co in coroutines) co.done = true;
            coroutines.Clear();
            doomed.Clear();
            answers.Clear();
            scenes.Clear();
            pendingLoad = null;
            activeScene = default(Scene);
            building = quit = false;
            SceneManager.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Forget();
            Social.Reset();
            Resetting?.Invoke();
        }

        // ---- objects and messages ----

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.children.ToArray())
                foreach (GameObject g in Tree(t.gameObject)) yield return g;
        }

        internal static void Created(GameObject root)
        {
            foreach (GameObject g in Tree(root))
            {
                objects.Add(g);
                foreach (Component c in g.components) if (c is Behaviour b) behaviours.Add(b);
            }
            Refresh(root);
        }

        internal static void Added(Component c)
        {
            if (c is Behaviour b) { behaviours.Add(b); Refresh(b); }
        }

        internal static void Refresh(GameObject go)
        {
            if (building || go.prefab) return;
            foreach (GameObject g in Tree(go))
                foreach (Component c in g.components.ToArray()) if (c is Behaviour b) Refresh(b);
        }

        // Awake on first activation, then OnEnable/OnDisable as the behaviour becomes live or stops being live.
        internal static void Refresh(Behaviour b)
        {
            if (building || b.destroyed || b.gameObject.prefab) return;
            if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake", null); }
            bool active = b.gameObject.activeInHierarchy, live = active && b.enabledValue && !b.destroyed;
            if (live != b.live) { b.live = live; Call(b, live ? "OnEnable" : "OnDisable", null); }
            if (!active && b is MonoBehaviour m) m.StopAllCoroutines();
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo mi)) return mi;
            for (Type t = type; mi == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { mi = m; break; }
            return messages[(type, name)] = mi;
        }

        internal static void Call(Behaviour b, string name, object arg)
        {
            MethodInfo mi = Message(b.GetType(), name);
            if (mi == null) return;
            object r;
            try { r = mi.Invoke(b, mi.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
            if (r is IEnumerator routine && b is MonoBehaviour mb && !mb.destroyed) mb.StartCoroutine(routine);
        }

        static void Each(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed && Message(b.GetType(), message) != null) Call(b, message, null);
        }

        static bool StartNew()
        {
            bool any = false;
            foreach (Behaviour b in behaviours.ToArray())
                if (b.live && !b.started && !b.destroyed) { b.started = true; any = true; Call(b, "Start", null); }
            return any;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.Ready()) co.Step();
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            doomed.Add((obj, delay > 0f ? Time.timeValue + delay : double.NegativeInfinity));
        }

        static void DestroyDue()
        {
            if (doomed.Count == 0) { objects.RemoveAll(o => o.destroyed); return; }
            var due = doomed.FindAll(d => d.time <= Time.timeValue);
            doomed.RemoveAll(d => d.time <= Time.timeValue);
            foreach (var d in due) DestroyNow(d.obj);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>(Tree(go));
                var list = new List<Behaviour>();
                foreach (GameObject g in tree) foreach (Component c in g.components) if (c is Behaviour b) list.Add(b);
                foreach (Behaviour b in list) if (b.live) { b.live = false; Call(b, "OnDisable", null); }
                foreach (Behaviour b in list) if (b.awoken) Call(b, "OnDestroy", null);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour m) m.StopAllCoroutines(); }
                    g.destroyed = true;
                }
                go.transform.parentValue?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is Behaviour b)
                {
                    if (b.live) { b.live = false; Call(b, "OnDisable", null); }
                    if (b.awoken) Call(b, "OnDestroy", null);
                    if (b is MonoBehaviour m) m.StopAllCoroutines();
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Transform)) obj.destroyed = true;
        }

        // ---- scenes ----

        internal static int SceneIndex(string name)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i < 0) throw new ArgumentException("Scene '" + name + "' is not registered");
            return i;
        }

        static void LoadPending()
        {
            var (index, op) = pendingLoad.Value;
            pendingLoad = null;
            LoadNow(index);
            if (op != null) { op.progress = 1f; op.isDone = true; }
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentValue == null && !go.kept) DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            doomed.RemoveAll(d => d.obj.destroyed);
            activeScene = new Scene(scenes[index].name);
            int first = behaviours.Count;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            var built = behaviours.GetRange(first, behaviours.Count - first);
            foreach (Behaviour b in built)
                if (!b.awoken && !b.destroyed && !b.gameObject.prefab && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake", null); }
            foreach (Behaviour b in built) Refresh(b);
            SceneManager.Loaded(activeScene);
        }
    }
}
