// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, local and world position/rotation/scale)
// and RectTransform (a UI element's anchored position and size).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = new Vector3(0f, 0f, 0f), scale = new Vector3(1f, 1f, 1f);
        Quaternion localRot = Quaternion.identity;

        internal Transform() { }

        internal void CopyLocal(Transform t) { localPos = t.localPos; localRot = t.localRot; scale = t.scale; }
        internal void TakeOver(Transform t)
        {
            CopyLocal(t);
            parentValue = t.parentValue;
            if (parentValue != null) parentValue.children[parentValue.children.IndexOf(t)] = this;
            children.AddRange(t.children);
            foreach (Transform c in children) c.parentValue = this;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }

        public Vector3 position
        {
            get { return parentValue != null ? parentValue.TransformPoint(localPos) : localPos; }
            set { localPos = parentValue != null ? parentValue.InverseTransformPoint(value) : value; }
        }
        public Quaternion rotation
        {
            get { return parentValue != null ? parentValue.rotation * localRot : localRot; }
            set { localRot = parentValue != null ? Quaternion.Inverse(parentValue.rotation) * value : value; }
        }
        public Vector3 lossyScale
        {
            get { return parentValue != null ? Vector3.Scale(parentValue.lossyScale, scale) : scale; }
        }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + localRot * Vector3.Scale(scale, p);
            return parentValue != null ? parentValue.TransformPoint(v) : v;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentValue != null) p = parentValue.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, scale.x), Div(v.y, scale.y), Div(v.z, scale.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Rotate(Vector3 eulers) { localRot = localRot * Quaternion.Euler(eulers); }

        public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue) return;
            Vector3 pos = position, s = lossyScale;
            Quaternion rot = rotation;
            parentValue?.children.Remove(this);
            parentValue = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : new Vector3(1f, 1f, 1f);
                scale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
            }
            if (p != null && p.gameObject.prefab && !gameObject.prefab) Engine.Prefab(gameObject);
            Engine.Refresh(gameObject);
        }
        public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentValue) if (t == p) return true; return false; }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.children) if (c.name == part && !c.destroyed) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta = new Vector2(100f, 100f), pivot = new Vector2(0.5f, 0.5f);

        public Vector2 offsetMax
        {
            get { return new Vector2(anchoredPosition.x + sizeDelta.x * (1f - pivot.x), anchoredPosition.y + sizeDelta.y * (1f - pivot.y)); }
            set
            {
                Vector2 o = offsetMax, d = new Vector2(value.x - o.x, value.y - o.y);
                sizeDelta = new Vector2(sizeDelta.x + d.x, sizeDelta.y + d.y);
                anchoredPosition = new Vector2(anchoredPosition.x + d.x * pivot.x, anchoredPosition.y + d.y * pivot.y);
            }
        }
    }
}
