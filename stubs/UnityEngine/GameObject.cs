// Stand-in for the Unity engine (UnityEngine): GameObject, a named holder of components (its Transform first)
// that is active or not; activation changes send Awake/OnEnable/OnDisable to its behaviours and those of its children.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, kept, prefab;
        string tagValue = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components) : this(true, name)
        {
            transform = (Transform)Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            foreach (Type t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) Attach((Component)Activator.CreateInstance(t, true));
            Engine.Created(this);
        }
        internal GameObject(bool bare, string name) { this.name = name; }

        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        public string tag { get { return tagValue; } set { tagValue = value; } }
        public bool CompareTag(string tag) { return tagValue == tag; }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform r) return r;
                var rt = new RectTransform();
                rt.gameObject = this;
                rt.TakeOver(transform);
                components[0] = rt;
                transform = rt;
                return rt;
            }
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (!prefab) Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
        }

        // Delivers a message (OnTriggerEnter, OnControllerColliderHit, ...) to every behaviour of this object that
        // has a method of that name, as Unity does for physics messages (disabled behaviours get them too).
        internal void Send(string message, object arg)
        {
            if (destroyed || prefab || !activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && b.awoken) Engine.Call(b, message, arg);
        }
    }
}
