// Stand-in for the Unity engine (UnityEngine): Component (a part of a GameObject), Behaviour (can be enabled),
// MonoBehaviour (the game's scripts: messages found by name, coroutines);
// the Header attribute of the inspector.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true, awoken, started, live;
        public bool enabled
        {
            get { return enabledValue; }
            set { if (enabledValue == value) return; enabledValue = value; Engine.Refresh(this); }
        }
        public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy || destroyed)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopAllCoroutines() { foreach (Coroutine co in coroutines.ToArray()) co.Stop(); }
    }
}
