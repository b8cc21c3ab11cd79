// Stand-in for the Unity engine (UnityEngine, UnityEngine.AI): simple physics. Colliders are spheres or boxes
// (a box is taken as the world axis-aligned box around its rotated shape); rigidbodies move by their velocity
// each fixed step; overlapping pairs get the trigger/collision messages; OverlapSphere and Raycast query them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool on = true;
        internal int epoch; // bumped when switched off: a contact from before is over even if back on in the same step
        public bool enabled { get => on; set { if (on && !value) epoch++; on = value; } }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.par) { var rb = t.go.GetComponent<Rigidbody>(); if (rb != null) return rb; } return null; }
        }
        internal bool Live => enabled && !destroyed && go.InScene && go.activeInHierarchy;
        internal virtual Shape GetShape() => default;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override Shape GetShape()
        {
            var t = transform;
            var half = Vector3.Scale(size, t.lossyScale) * 0.5f;
            var r = t.rotation;
            var ext = Abs(r * new Vector3(half.x, 0, 0)) + Abs(r * new Vector3(0, half.y, 0)) + Abs(r * new Vector3(0, 0, half.z));
            var c = t.TransformPoint(center);
            return new Shape { box = true, c = c, min = c - ext, max = c + ext };
        }
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        internal override Shape GetShape()
        {
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            var c = transform.TransformPoint(center);
            var e = new Vector3(r, r, r);
            return new Shape { c = c, r = r, min = c - e, max = c + e };
        }
    }

    internal struct Shape
    {
        public bool box;
        public Vector3 c, min, max;
        public float r;

        // Signed depth (> 0 overlapping, < 0 gap) and the normal pointing from b towards a.
        public static float Depth(in Shape a, in Shape b, out Vector3 n)
        {
            if (!a.box && !b.box)
            {
                var d = a.c - b.c;
                float dist = d.magnitude;
                n = dist > 1e-6f ? d / dist : Vector3.up;
                return a.r + b.r - dist;
            }
            if (!a.box) return SphereBox(a, b, out n);
            if (!b.box) { float depth = SphereBox(b, a, out n); n = -n; return depth; }
            float ox = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
            float oy = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
            float oz = Math.Min(a.max.z, b.max.z) - Math.Max(a.min.z, b.min.z);
            var dc = a.c - b.c;
            if (ox <= oy && ox <= oz) { n = new Vector3(dc.x >= 0 ? 1 : -1, 0, 0); return ox; }
            if (oy <= oz) { n = new Vector3(0, dc.y >= 0 ? 1 : -1, 0); return oy; }
            n = new Vector3(0, 0, dc.z >= 0 ? 1 : -1);
            return oz;
        }

        static float SphereBox(in Shape s, in Shape b, out Vector3 n)
        {
            var p = new Vector3(Math.Clamp(s.c.x, b.min.x, b.max.x), Math.Clamp(s.c.y, b.min.y, b.max.y), Math.Clamp(s.c.z, b.min.z, b.max.z));
            var d = s.c - p;
            float dist = d.magnitude;
            if (dist > 1e-6f) { n = d / dist; return s.r - dist; }
            // Centre inside the box: out through the nearest face.
            float[] gaps = { b.max.x - s.c.x, s.c.x - b.min.x, b.max.y - s.c.y, s.c.y - b.min.y, b.max.z - s.c.z, s.c.z - b.min.z };
            Vector3[] dirs = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
            int k = 0;
            for (int i = 1; i < 6; i++) if (gaps[i] < gaps[k]) k = i;
            n = dirs[k];
            return gaps[k] + s.r;
        }

        // Distance along a normalized ray to this shape, or -1 (an origin inside does not hit, as in Unity).
        public float Ray(Vector3 o, Vector3 d)
        {
            if (!box)
            {
                var m = o - c;
                float bq = Vector3.Dot(m, d), cq = m.sqrMagnitude - r * r;
                if (cq <= 0f) return -1f;
                float disc = bq * bq - cq;
                if (bq > 0f || disc < 0f) return -1f;
                return -bq - (float)Math.Sqrt(disc);
            }
            float tmin = float.MinValue, tmax = float.MaxValue;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return -1f; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return -1f;
            }
            if (tmin < 0f || axis < 0) return -1f;
            return tmin;
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        internal bool Live => !destroyed && go.InScene && go.activeInHierarchy;
        internal Vector3 Mask(Vector3 v) => new Vector3(
            (constraints & RigidbodyConstraints.FreezePositionX) != 0 ? 0 : v.x,
            (constraints & RigidbodyConstraints.FreezePositionY) != 0 ? 0 : v.y,
            (constraints & RigidbodyConstraints.FreezePositionZ) != 0 ? 0 : v.z);
    }

    public struct ContactPoint
    {
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        internal ContactPoint[] contactArray;
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public ContactPoint GetContact(int index) => contactArray[index];
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => collider == null ? null : rigidbody != null ? rigidbody.transform : collider.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1;
        const float Skin = 0.02f;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        // Touching pairs by (collider ids, their epochs).
        static Dictionary<(int, int, int, int), (Collider a, Collider b, bool trigger)> contacts = new Dictionary<(int, int, int, int), (Collider, Collider, bool)>();

        internal static void Reset()
        {
            contacts.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        static bool InMask(Collider c, int mask) => (mask & (1 << c.go.layer)) != 0;

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var probe = new Shape { c = position, r = radius, min = position - new Vector3(radius, radius, radius), max = position + new Vector3(radius, radius, radius) };
            var list = new List<Collider>();
            foreach (var c in World.colliders.ToArray())
                if (c.Live && InMask(c, layerMask) && Shape.Depth(probe, c.GetShape(), out _) > 0f) list.Add(c);
            return list.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var d = direction.normalized;
            if (d.sqrMagnitude == 0f) return false;
            float best = maxDistance;
            bool hit = false;
            foreach (var c in World.colliders.ToArray())
            {
                if (!c.Live || !InMask(c, layerMask)) continue;
                float t = c.GetShape().Ray(origin, d);
                if (t >= 0f && t <= best)
                {
                    best = t; hit = true;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hit;
        }

        // One fixed step: move the bodies, then find the touching pairs and send Enter/Stay/Exit.
        internal static void Simulate(float dt)
        {
            foreach (var rb in World.bodies.ToArray())
            {
                if (!rb.Live || rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.velocity = rb.Mask(rb.velocity);
                rb.transform.position += rb.velocity * dt;
                // Angular velocity never decays here because this stub has no angular drag.
                // Unity's Rigidbody slows a spin with a default angular drag of 0.05.
                var w = rb.angularVelocity;
                if (w.sqrMagnitude > 0f && (rb.constraints & RigidbodyConstraints.FreezeRotation) != RigidbodyConstraints.FreezeRotation)
                    rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rb.transform.rotation;
            }

            var cols = new List<Collider>();
            var shapes = new List<Shape>();
            var bodies = new List<Rigidbody>();
            foreach (var c in World.colliders)
                if (c.Live) { cols.Add(c); shapes.Add(c.GetShape()); bodies.Add(c.attachedRigidbody); }

            var now = new Dictionary<(int, int, int, int), (Collider, Collider, bool)>();
            var events = new List<(Collider a, Collider b, bool trigger, bool stay, Vector3 n, float depth)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null) continue;
                    if (ra != null && ReferenceEquals(ra, rb)) continue;
                    Collider a = cols[i], b = cols[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !(ra != null && !ra.isKinematic) && !(rb != null && !rb.isKinematic)) continue;
                    Shape sa = shapes[i], sb = shapes[j];
                    if (sa.max.x + Skin < sb.min.x || sb.max.x + Skin < sa.min.x || sa.max.y + Skin < sb.min.y ||
                        sb.max.y + Skin < sa.min.y || sa.max.z + Skin < sb.min.z || sb.max.z + Skin < sa.min.z) continue;
                    float depth = Shape.Depth(sa, sb, out var n);
                    var key = (a.id, b.id, a.epoch, b.epoch);
                    bool was = contacts.ContainsKey(key);
                    if (depth > 0f || (was && !trigger && depth > -Skin))
                    {
                        now[key] = (a, b, trigger);
                        events.Add((a, b, trigger, was, n, depth));
                    }
                }

            foreach (var old in contacts)
                if (!now.ContainsKey(old.Key))
                {
                    var (a, b, trigger) = old.Value;
                    // Each collision exit here carries one contact with a zero normal. In Unity, a
                    // Collision passed to OnCollisionExit has no contacts.
                    if (trigger) { Notify(a, Msg.OnTriggerExit, b); Notify(b, Msg.OnTriggerExit, a); }
                    else { Notify(a, Msg.OnCollisionExit, MakeCollision(a, b, Vector3.zero)); Notify(b, Msg.OnCollisionExit, MakeCollision(b, a, Vector3.zero)); }
                }
            foreach (var e in events)
            {
                if (e.trigger)
                {
                    var msg = e.stay ? Msg.OnTriggerStay : Msg.OnTriggerEnter;
                    Notify(e.a, msg, e.b); Notify(e.b, msg, e.a);
                }
                else
                {
                    var msg = e.stay ? Msg.OnCollisionStay : Msg.OnCollisionEnter;
                    Notify(e.a, msg, MakeCollision(e.a, e.b, e.n));
                    Notify(e.b, msg, MakeCollision(e.b, e.a, -e.n));
                    if (e.depth > 0f) Separate(e.a, e.b, e.n, e.depth);
                }
            }
            contacts = now;
        }

        static Collision MakeCollision(Collider self, Collider other, Vector3 normal)
        {
            return new Collision
            {
                collider = other,
                rigidbody = other.attachedRigidbody,
                contactArray = new[] { new ContactPoint { normal = normal } },
            };
        }

        // The message goes to the collider's object and to its rigidbody's object (if another), on live objects only.
        static void Notify(Collider self, Msg msg, object arg)
        {
            if (self.destroyed || !self.go.activeInHierarchy || !self.go.InScene) return;
            Send(self.go, msg, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.go != self.go && rb.go.activeInHierarchy) Send(rb.go, msg, arg);
        }

        static void Send(GameObject go, Msg msg, object arg)
        {
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Messages.Send(b, msg, arg);
        }

        // Pushes the moving body (or both, half each) out along the normal and removes its speed into it.
        static void Separate(Collider a, Collider b, Vector3 n, float depth)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            bool da = ra != null && !ra.isKinematic && ra.Live, db = rb != null && !rb.isKinematic && rb.Live;
            if (!da && !db) return;
            // Bodies have no mass in this stub, so two moving bodies always split the push evenly.
            // In Unity the response depends on their masses.
            float share = da && db ? 0.5f : 1f;
            if (da) Push(ra, n, depth * share);
            if (db) Push(rb, -n, depth * share);
        }

        static void Push(Rigidbody body, Vector3 n, float amount)
        {
            body.transform.position += body.Mask(n * amount);
            // Only the speed into the surface is removed, with no friction or bounce. Unity
            // applies the default physic material's friction to the sliding speed.
            float into = Vector3.Dot(body.velocity, n);
            if (into < 0f) body.velocity -= n * into;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// This type is empty in this stub and has no effect on navigation. In Unity, NavMesh agents
    /// avoid a NavMeshObstacle.
    /// </summary>
    public class NavMeshObstacle : Behaviour
    {
    }
}
