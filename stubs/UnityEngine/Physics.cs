// Plain stand-in of the Unity engine written for this project: colliders, Rigidbody and a bounds-overlap "physics" (trigger and collision messages, OverlapSphere, Raycast); no forces, no response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }
        static long _made;
        internal readonly long Order = System.Threading.Interlocked.Increment(ref _made);
        internal bool Active { get { return enabled && !destroyed && gameObject.Live && gameObject.activeInHierarchy; } }
        internal Vector3 WorldCenter { get { return transform.TransformPointInternal(center); } }
        internal static float MaxAbs(Vector3 s) { return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        internal virtual bool IsBox { get { return false; } }
        internal virtual float Radius { get { return 0f; } }      // world radius of a sphere shape
        internal virtual Vector3 HalfExtents { get { return Vector3.zero; } } // world half size of a box shape
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override float Radius { get { return radius * MaxAbs(transform.lossyScale); } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// The capsule is tested as a sphere of this radius about its centre, with no height or
        /// axis, whereas Unity's CapsuleCollider extends along its height.
        /// </summary>
        internal override float Radius { get { return radius * MaxAbs(transform.lossyScale); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override bool IsBox { get { return true; } }
        internal override Vector3 HalfExtents
        {
            // Half extents follow scale only, so every box stays aligned to the world axes,
            // whereas Unity's BoxCollider turns with its transform's rotation.
            get { var s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
    }

    public struct ContactPoint
    {
        readonly Vector3 _normal;
        internal ContactPoint(Vector3 normal) { _normal = normal; }
        public Vector3 normal { get { return _normal; } }
    }

    public class Collision
    {
        readonly Collider _other;
        readonly ContactPoint[] _contacts;
        internal Collision(Collider other, Vector3 normal) { _other = other; _contacts = new[] { new ContactPoint(normal) }; }
        public GameObject gameObject { get { return _other.gameObject; } }
        public Transform transform { get { return _other.transform; } }
        public ContactPoint[] contacts { get { return _contacts; } }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;
        internal Vector3 hitPoint;
        internal float distance;
        public Collider collider { get { return hitCollider; } }
        public Vector3 point { get { return hitPoint; } }
    }

    public static class Physics
    {
        // Pairs that overlapped at the last fixed step (ordered by id so a pair has one key).
        static readonly Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        static List<Collider> ActiveColliders()
        {
            var list = new List<Collider>();
            foreach (var g in Engine.AllLive(true))
                foreach (var c in g.components) if (c is Collider col && col.Active) list.Add(col);
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (var g in Engine.AllLive(true))
                foreach (var c in g.components)
                    if (c is Rigidbody rb && !rb.destroyed && !rb.isKinematic && rb.velocity.sqrMagnitude > 0f)
                        g.transform.position = g.transform.position + rb.velocity * dt;

            // Each collider's world shape is read once per step; pairs are swept along x (only those whose x spans meet are tested).
            var cols = ActiveColliders();
            var shapes = new List<Shape>(cols.Count);
            foreach (var c in cols) shapes.Add(new Shape(c));
            shapes.Sort((p, q) => p.MinX.CompareTo(q.MinX));
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count && shapes[j].MinX <= shapes[i].MaxX; j++)
                {
                    var a = shapes[i].C; var b = shapes[j].C;
                    if (a.Order > b.Order) { var t = a; a = b; b = t; }  // one key per pair, whatever the sweep order
                    if (a.gameObject == b.gameObject || !Overlap(shapes[i], shapes[j])) continue;
                    var body = Body(a);
                    if (body != null && body == Body(b)) continue; // colliders of one Rigidbody never meet
                    now.Add((a, b));
                }
            var events = new List<Action>();
            foreach (var p in now)
            {
                var (a, b) = p;
                bool trigger = a.isTrigger || b.isTrigger;
                bool was = touching.ContainsKey(p);
                // Trigger messages are sent even when neither collider has a Rigidbody, whereas
                // Unity needs a Rigidbody on at least one of the pair.
                if (trigger) { string msg = was ? "OnTriggerStay" : "OnTriggerEnter"; events.Add(() => Send(a, b, msg)); }
                else if (!was && (Body(a) != null || Body(b) != null)) events.Add(() => SendCollision(a, b));
            }
            foreach (var p in touching.Keys)
                if (!now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger))
                {
                    var (a, b) = p;
                    if (a.destroyed || b.destroyed) continue;
                    events.Add(() => Send(a, b, "OnTriggerExit"));
                }
            touching.Clear();
            foreach (var p in now) touching[p] = true;
            foreach (var e in events) e();
        }

        static Rigidbody Body(Collider c) { return c.GetComponentInParent<Rigidbody>(); }

        // The message goes to every MonoBehaviour on each collider's GameObject, with the other collider.
        static void Send(Collider a, Collider b, string msg)
        {
            Deliver(a.gameObject, msg, b);
            Deliver(b.gameObject, msg, a);
        }
        static void SendCollision(Collider a, Collider b)
        {
            var n = (a.WorldCenter - b.WorldCenter).normalized;
            Deliver(a.gameObject, "OnCollisionEnter", new Collision(b, n));
            Deliver(b.gameObject, "OnCollisionEnter", new Collision(a, -n));
        }
        /// <summary>
        /// Only the collider's own GameObject is told here, whereas Unity also sends collision and
        /// trigger messages to the GameObject of the Rigidbody the collider belongs to.
        /// </summary>
        static void Deliver(GameObject go, string msg, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) Engine.Call(m, msg, 1, new[] { arg });
        }

        // A collider's world shape at this step: centre, sphere radius or box half extents, and its x span.
        sealed class Shape
        {
            internal readonly Collider C; internal readonly bool Box; internal readonly Vector3 Center, Half; internal readonly float R, MinX, MaxX;
            internal Shape(Collider c)
            {
                C = c; Box = c.IsBox; Center = c.WorldCenter;
                if (Box) Half = c.HalfExtents; else R = c.Radius;
                float ex = Box ? Half.x : R;
                MinX = Center.x - ex; MaxX = Center.x + ex;
            }
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.Box && b.Box)
            {
                Vector3 d = a.Center - b.Center, ea = a.Half, eb = b.Half;
                return Math.Abs(d.x) <= ea.x + eb.x && Math.Abs(d.y) <= ea.y + eb.y && Math.Abs(d.z) <= ea.z + eb.z;
            }
            if (a.Box) return SphereBox(b.Center, b.R, a.Center, a.Half);
            if (b.Box) return SphereBox(a.Center, a.R, b.Center, b.Half);
            float r = a.R + b.R;
            return (a.Center - b.Center).sqrMagnitude <= r * r;
        }

        static bool SphereBox(Vector3 p, float r, Collider box) { return SphereBox(p, r, box.WorldCenter, box.HalfExtents); }

        static bool SphereBox(Vector3 p, float r, Vector3 c, Vector3 e)
        {
            var q = new Vector3(Math.Clamp(p.x, c.x - e.x, c.x + e.x), Math.Clamp(p.y, c.y - e.y, c.y + e.y), Math.Clamp(p.z, c.z - e.z, c.z + e.z));
            return (q - p).sqrMagnitude <= r * r;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var hits = new List<Collider>();
            foreach (var c in ActiveColliders())
            {
                bool hit = c.IsBox ? SphereBox(position, radius, c) : (c.WorldCenter - position).sqrMagnitude <= (c.Radius + radius) * (c.Radius + radius);
                if (hit) hits.Add(c);
            }
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (var c in ActiveColliders())
            {
                float t = c.IsBox ? RayBox(ray, c) : RaySphere(ray, c.WorldCenter, c.Radius);
                // A ray that starts inside a collider hits it at distance 0 here, whereas Unity's
                // Raycast does not detect a collider its origin is inside.
                if (t >= 0 && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { hitCollider = c, hitPoint = ray.origin + ray.direction * t, distance = t };
                }
            }
            return hitInfo.hitCollider != null;
        }

        static float RaySphere(Ray ray, Vector3 c, float r)
        {
            var m = ray.origin - c;
            float b = Vector3.Dot(m, ray.direction), cc = m.sqrMagnitude - r * r;
            if (cc <= 0) return 0f;
            if (b > 0) return -1f;
            float disc = b * b - cc;
            return disc < 0 ? -1f : -b - (float)Math.Sqrt(disc);
        }

        static float RayBox(Ray ray, Collider box)
        {
            Vector3 c = box.WorldCenter, e = box.HalfExtents, o = ray.origin, d = ray.direction;
            float tmin = 0f, tmax = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { c.x - e.x, c.y - e.y, c.z - e.z }, hi = { c.x + e.x, c.y + e.y, c.z + e.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f) { if (oo[i] < lo[i] || oo[i] > hi[i]) return -1f; continue; }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1f;
            }
            return tmin;
        }

        internal static void Forget(List<GameObject> gone)
        {
            var set = new HashSet<GameObject>(gone);
            var drop = new List<(Collider, Collider)>();
            foreach (var p in touching.Keys) if (set.Contains(p.Item1.gameObject) || set.Contains(p.Item2.gameObject)) drop.Add(p);
            foreach (var p in drop) touching.Remove(p);
        }
        internal static void Clear() { touching.Clear(); }
    }
}
