// Stand-in for the Unity engine (UnityEngine): physics, plainly. Every collider is a world-space box (its box through
// the transforms up to the root); CharacterController.Move moves, stands on and is blocked by solid boxes and reports
// what it touched; once a frame trigger enter/exit is found for overlapping pairs in different root hierarchies where
// one collider is a mover's (on or under a CharacterController or Rigidbody) and their layers are not set apart by
// IgnoreLayerCollision; OverlapSphere and Raycast query the boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Collider() { Physics.all.Add(this); }
        internal bool Live => !destroyed && enabled && !gameObject.destroyed && !gameObject.prefab && gameObject.activeInHierarchy;
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);
        public virtual Bounds bounds
        {
            get
            {
                Bounds local = LocalBox;
                Vector3 c = local.center, e = local.extents, ex = new Vector3(e.x, 0, 0), ey = new Vector3(0, e.y, 0), ez = new Vector3(0, 0, e.z);
                for (Transform t = transform; t != null; t = t.parentValue)
                {   // the box's center and half axes into world space in one walk up the hierarchy
                    Vector3 ls = t.localScale;
                    Quaternion lr = t.localRotation;
                    c = t.localPosition + lr * Vector3.Scale(ls, c);
                    ex = lr * Vector3.Scale(ls, ex); ey = lr * Vector3.Scale(ls, ey); ez = lr * Vector3.Scale(ls, ez);
                }
                var half = new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x), Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y), Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
                return new Bounds(c, half * 2f);
            }
        }
        // the Rigidbody on this object or the nearest parent that has one
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parentValue) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    // marks its object and children as a mover: colliders under it find triggers and answer attachedRigidbody
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Rigidbody() { Physics.bodies.Add(this); }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2f, radius = 0.5f, stepOffset = 0.3f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        public override Bounds bounds
        {
            get
            {   // the capsule stays upright whatever the rotation
                Vector3 s = transform.lossyScale;
                float sr = Math.Max(Math.Abs(s.x), Math.Abs(s.z));
                return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2f * sr, Math.Max(height * Math.Abs(s.y), radius * 2f * sr), radius * 2f * sr));
            }
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!Live) { Debug.LogError("CharacterController.Move called on inactive controller"); return CollisionFlags.None; }
            Vector3 start = transform.position;
            var hits = new List<Collider>();
            Bounds b = bounds, b0 = b;
            CollisionFlags flags = Physics.Sweep(this, ref b, motion, isGrounded ? stepOffset : 0f, hits);
            transform.position = start + (b.center - b0.center);
            float dt = Time.deltaTime;
            velocity = dt > 0f ? (transform.position - start) / dt : Vector3.zero;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            var told = new HashSet<Collider>();
            foreach (Collider c in hits)
                if (c.Live && Live && told.Add(c))
                    gameObject.Send("OnControllerColliderHit", new ControllerColliderHit { collider = c });
            return flags;
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        internal static readonly List<Collider> all = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        const float Skin = 0.001f, Eps = 0.0001f;

        static Physics()
        {
            Engine.PhysicsStep += Step;
            Engine.Resetting += () => { all.Clear(); bodies.Clear(); triggers.Clear(); ignored.Clear(); };
        }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        static List<Collider> LiveColliders()
        {
            all.RemoveAll(c => c.destroyed);
            return all.FindAll(c => c.Live);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var found = new List<Collider>();
            foreach (Collider c in LiveColliders())
                if (c.bounds.SqrDistance(position) <= radius * radius) found.Add(c);
            return found.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            bool any = false;
            foreach (Collider c in LiveColliders())
            {
                Bounds b = c.bounds;
                if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > best) continue;
                best = d; any = true;
                hitInfo = new RaycastHit { collider = c };
            }
            return any;
        }

        // Moves box b by motion, one axis at a time (x, z, then y), stopping at solid colliders outside self's
        // hierarchy; a ledge no higher than step is climbed. Collects what was touched.
        internal static CollisionFlags Sweep(Component self, ref Bounds b, Vector3 motion, float step, List<Collider> hits)
        {
            var solids = new List<(Collider c, Bounds b)>();
            Bounds reach = b;
            reach.Encapsulate(new Bounds(b.center + motion, b.size));
            reach.extents += new Vector3(step + Skin, step + Skin, step + Skin);
            foreach (Collider c in LiveColliders())
            {
                if (c.isTrigger) continue;
                Bounds cb = c.bounds;
                if (cb.Intersects(reach) && !c.transform.IsChildOf(self.transform)) solids.Add((c, cb));
            }
            CollisionFlags flags = CollisionFlags.None;
            foreach (int axis in new[] { 0, 2, 1 })
            {
                float d = motion[axis];
                if (d == 0f) continue;
                Collider blocker = null;
                int before = hits.Count;
                float moved = Advance(ref b, axis, d, solids, hits, ref blocker);
                if (blocker != null && axis != 1 && step > 0f)
                {   // climb a low ledge: lift the box onto it and try the rest of the way again
                    float top = blocker.bounds.max.y, lift = top + Skin - b.min.y;
                    if (lift > 0f && lift <= step)
                    {
                        Bounds up = b; up.center += new Vector3(0, lift, 0);
                        if (Clear(up, solids))
                        {
                            hits.RemoveRange(before, hits.Count - before);
                            b = up; blocker = null;
                            Advance(ref b, axis, d - moved, solids, hits, ref blocker);
                        }
                    }
                }
                if (blocker != null) flags |= axis != 1 ? CollisionFlags.Sides : d > 0 ? CollisionFlags.Above : CollisionFlags.Below;
            }
            return flags;
        }

        static bool Clear(Bounds b, List<(Collider c, Bounds b)> solids)
        {
            foreach (var s in solids) if (Depth(b, s.b, out _) > Eps) return false;
            return true;
        }

        // overlap depth on the least overlapping axis (<= 0: apart)
        static float Depth(Bounds a, Bounds o, out int axis)
        {
            float best = float.PositiveInfinity; axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float dep = Math.Min(a.max[i] - o.min[i], o.max[i] - a.min[i]);
                if (dep < best) { best = dep; axis = i; }
            }
            return best;
        }

        // moves b along one axis as far as the solids allow; returns how far it went along d's direction
        static float Advance(ref Bounds b, int axis, float d, List<(Collider c, Bounds b)> solids, List<Collider> hits, ref Collider blocker)
        {
            float sign = Math.Sign(d), allowed = Math.Abs(d);
            var touched = new List<Collider>();
            foreach (var (c, cb) in solids)
            {
                if (!Across(b, cb, axis)) continue;
                float p;
                if (Depth(b, cb, out int minAxis) > Eps)
                {   // already inside it: it blocks only across the face it is least into, and only ahead; from above it lifts out
                    if (minAxis != axis || Math.Sign(cb.center[axis] - b.center[axis]) != sign) continue;
                    p = axis == 1 && sign < 0 ? b.min.y - cb.max.y - Skin : 0f;
                }
                else
                {
                    p = sign > 0 ? cb.min[axis] - Skin - b.max[axis] : b.min[axis] - cb.max[axis] - Skin;
                    if (p < -2f * Skin) continue;
                    p = Math.Max(p, 0f);
                }
                if (p > allowed + Eps) continue;
                if (p < allowed - Eps) touched.Clear();
                allowed = Math.Min(allowed, p);
                touched.Add(c);
            }
            Vector3 center = b.center; center[axis] += allowed * sign; b.center = center;
            if (touched.Count > 0)
            {
                hits.AddRange(touched);
                blocker = touched[0];
            }
            return allowed * sign;
        }

        // overlapping on the two axes other than axis
        static bool Across(Bounds a, Bounds o, int axis)
        {
            for (int i = 0; i < 3; i++)
                if (i != axis && (a.max[i] - o.min[i] <= Eps || o.max[i] - a.min[i] <= Eps)) return false;
            return true;
        }

        static void SendBoth(Collider a, Collider b, string message, object toA, object toB)
        {
            Deliver(a, message, toA);
            Deliver(b, message, toB);
        }
        // to the collider's object, and to its rigidbody's object when that is another one
        static void Deliver(Collider c, string message, object arg)
        {
            if (c.gameObject.destroyed) return;
            c.gameObject.Send(message, arg);
            Rigidbody r = c.attachedRigidbody;
            if (r && r.gameObject != c.gameObject) r.gameObject.Send(message, arg);
        }

        // Once a frame: trigger overlaps are compared with the last frame's.
        static void Step()
        {
            bodies.RemoveAll(r => r.destroyed);
            // trigger pairs: only those with a collider of a mover hierarchy
            List<Collider> live = LiveColliders();
            var movers = new HashSet<Transform>();
            foreach (Collider c in live) if (c is CharacterController) movers.Add(c.transform);
            foreach (Rigidbody r in bodies) movers.Add(r.transform);
            var boxes = new List<(Collider c, Bounds b, Transform root, bool mover)>(live.Count);
            foreach (Collider c in live)
            {
                bool mover = false;
                for (Transform t = c.transform; t != null && !mover; t = t.parentValue) mover = movers.Contains(t);
                boxes.Add((c, c.bounds, c.transform.root, mover));
            }
            var now = new HashSet<(Collider, Collider)>();
            foreach (var m in boxes)
            {
                if (!m.mover) continue;
                foreach (var o in boxes)
                {
                    if (o.root == m.root || !(m.c.isTrigger || o.c.isTrigger) || !m.b.Intersects(o.b)) continue;
                    if (ignored.Contains((m.c.gameObject.layer, o.c.gameObject.layer))) continue;
                    now.Add(m.c.GetInstanceID() < o.c.GetInstanceID() ? (m.c, o.c) : (o.c, m.c));
                }
            }
            var previous = triggers;
            triggers = now;
            foreach (var (a, b) in previous) if (!now.Contains((a, b))) SendBoth(a, b, "OnTriggerExit", b, a);
            foreach (var (a, b) in now) if (!previous.Contains((a, b))) SendBoth(a, b, "OnTriggerEnter", b, a);
        }
    }
}
