// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object: identity, Instantiate
// (a reflective deep copy of a hierarchy), Destroy at the end of the frame, DontDestroyOnLoad; a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && (object)c.gameObject != null ? c.gameObject.name : objName; }
            set { if (this is Component c && (object)c.gameObject != null) c.gameObject.name = value; else objName = value; }
        }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.kept = true;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Copy(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Copy(original, position, rotation); }

        // Deep copy: every GameObject of the hierarchy and each of its components; fields are copied by value,
        // arrays, lists and [Serializable] classes are copied, references into the copied hierarchy point to the copies.
        static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (!root) throw new ArgumentException("Instantiate: the object to copy is null or not a GameObject/Component");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(GameObject from, GameObject to)>();
            Clone(root.transform, null, map, pairs);
            GameObject copy = (GameObject)map[root];
            copy.name = root.name + "(Clone)";
            foreach (var (from, to) in pairs)
                for (int i = 0; i < from.components.Count; i++)
                    CopyFields(from.components[i], to.components[i], map);
            if (position.HasValue) { copy.transform.localPosition = position.Value; copy.transform.localRotation = rotation.Value; }
            Engine.Created(copy);
            return (Object)map[original];
        }

        static void Clone(Transform t, Transform parent, Dictionary<object, object> map, List<(GameObject, GameObject)> pairs)
        {
            GameObject from = t.gameObject, to = new GameObject(true, from.name);
            to.tag = from.tag; to.layer = from.layer; to.activeSelfValue = from.activeSelfValue;
            map[from] = to;
            pairs.Add((from, to));
            foreach (Component c in from.components)
            {
                Component n = c is Transform ? (c is RectTransform ? new RectTransform() : new Transform()) : (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = to;
                to.components.Add(n);
                map[c] = n;
            }
            to.transform = (Transform)to.components[0];
            to.transform.CopyLocal(t);
            if (parent != null) { to.transform.parentValue = parent; parent.children.Add(to.transform); }
            foreach (Transform child in t.children) Clone(child, to.transform, map, pairs);
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var f)) return f;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
                    foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        list.Add(fi);
                }
                return fieldCache[type] = list.ToArray();
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
            foreach (FieldInfo fi in Fields(from.GetType())) fi.SetValue(to, CopyValue(fi.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            Type type = v.GetType();
            if (v is Object || v is Delegate) return v;
            if (v is Array a)
            {
                Array n = (Array)a.Clone();
                map[v] = n;
                if (a.Rank == 1 && !type.GetElementType().IsPrimitive) for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(type);
                map[v] = n;
                foreach (object item in (IList)v) n.Add(CopyValue(item, map));
                return n;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null && type.Namespace?.StartsWith("System") != true)
            {
                object n = Activator.CreateInstance(type, true);
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }
}
