// Stand-in for Unity's Physics, RaycastHit and QueryTriggerInteraction (engine API), written for headless runs; not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        Collider hitCollider;
        Vector3 hitPoint, hitNormal;
        float hitDistance;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            hitCollider = collider;
            hitPoint = point;
            hitNormal = normal;
            hitDistance = distance;
        }

        public Vector3 point { get { return hitPoint; } set { hitPoint = value; } }
        public Vector3 normal { get { return hitNormal; } set { hitNormal = value; } }
        public float distance { get { return hitDistance; } set { hitDistance = value; } }
        public Collider collider { get { return hitCollider; } }
        public Rigidbody rigidbody { get { return hitCollider != null ? hitCollider.attachedRigidbody : null; } }
        /// <summary>The hit Rigidbody's transform, else the collider's (as in Unity).</summary>
        public Transform transform
        {
            get
            {
                if (hitCollider == null) return null;
                Rigidbody rb = hitCollider.attachedRigidbody;
                return rb != null ? rb.transform : hitCollider.transform;
            }
        }
    }

    /// <summary>Queries against the colliders' world bounds (spheres as spheres); no contact solving.</summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static Physics() { PhysicsWorld.Ensure(); }

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        static readonly bool[,] ignoredLayers = new bool[32, 32];

        /// <summary>The layer collision matrix (the project's physics settings): pairs of ignored layers get no messages.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore; }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers[layer1, layer2]; }
        internal static void ResetLayerCollisions() { Array.Clear(ignoredLayers, 0, ignoredLayers.Length); }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return PhysicsWorld.Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask, queryTriggerInteraction);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 d = end - start;
            return PhysicsWorld.Cast(start, d, d.magnitude, layerMask, queryTriggerInteraction, out hitInfo);
        }

        /// <summary>Every collider whose shape comes within radius of the position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var found = new List<Collider>();
            foreach (Collider c in PhysicsWorld.QueryColliders(layerMask, queryTriggerInteraction))
                if ((c.ClosestPointOnShape(position) - position).sqrMagnitude <= radius * radius) found.Add(c);
            return found.ToArray();
        }
    }

    /// <summary>
    /// The stand-in's physics step, run after each FixedUpdate pass: moves the rigidbodies, then sends
    /// the trigger and collision messages for collider pairs whose bounds start, keep or stop overlapping.
    /// </summary>
    internal static class PhysicsWorld
    {
        struct Pair : IEquatable<Pair>
        {
            public Collider a, b;
            public bool trigger;
            public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) && trigger == o.trigger; }
            public override bool Equals(object o) { return o is Pair p && Equals(p); }
            public override int GetHashCode() { return (a.GetInstanceID() * 397) ^ b.GetInstanceID() ^ (trigger ? 1 : 0); }
        }

        class Entry { public Collider collider; public Rigidbody body; public Bounds bounds; }

        static HashSet<Pair> touching = new HashSet<Pair>();
        // The body each collider had when last seen, for the messages of a pair that ends with a destroyed side.
        static readonly Dictionary<Collider, Rigidbody> lastBody = new Dictionary<Collider, Rigidbody>(new RefEq<Collider>());

        static PhysicsWorld() { Engine.FixedStep += Step; }

        /// <summary>Touching this makes sure the step is hooked to the engine's fixed step.</summary>
        internal static void Ensure() { }

        class RefEq<T> : IEqualityComparer<T> where T : class
        {
            public bool Equals(T x, T y) { return ReferenceEquals(x, y); }
            public int GetHashCode(T o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        static bool Live(Collider c)
        {
            return !c.destroyed && c.enabled && c.gameObject != null && !c.gameObject.destroyed && c.gameObject.activeInHierarchy;
        }

        static IEnumerable<Collider> SceneColliders()
        {
            foreach (GameObject g in Engine.SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (c is Collider col && Live(col)) yield return col;
            }
        }

        internal static IEnumerable<Collider> QueryColliders(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && Physics.queriesHitTriggers);
            return SceneColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger)).ToList();
        }

        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (direction.sqrMagnitude == 0f) return false;
            Vector3 dir = direction.normalized;
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in QueryColliders(layerMask, q))
            {
                float d;
                Vector3 n;
                // Boxes and other non-sphere colliders are hit as their world axis-aligned bounds,
                // so a rotated box can be hit off its real surface, and the normal for them is one
                // of the six axis directions; Unity casts against the true oriented shape and
                // gives its real surface normal.
                if (c.RayTest(origin, dir, best, out d, out n) && (!found || d < best))
                {
                    found = true;
                    best = d;
                    hit = new RaycastHit(c, origin + dir * d, n, d);
                }
            }
            return found;
        }

        /// <summary>Slab test of a ray (unit direction) against a box; a ray starting inside misses, as in Unity.</summary>
        internal static bool RayBox(Bounds b, Vector3 o, Vector3 d, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 lo = b.min, hi = b.max;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int k = 0; k < 3; k++)
            {
                if (Math.Abs(d[k]) < 1e-9f)
                {
                    if (o[k] < lo[k] || o[k] > hi[k]) return false;
                    continue;
                }
                float t1 = (lo[k] - o[k]) / d[k], t2 = (hi[k] - o[k]) / d[k];
                float sign = -1f;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; sign = 1f; }
                if (t1 > tmin)
                {
                    tmin = t1;
                    normal = Vector3.zero;
                    normal[k] = sign;
                }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0f || tmin > maxDistance) return false;
            distance = tmin;
            return true;
        }

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<GameObject> scene = Engine.SceneObjects();
            foreach (GameObject g in scene)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToList())
                    if (c is Rigidbody rb && !rb.destroyed) rb.Integrate(dt);
            }

            var entries = new List<Entry>();
            foreach (Collider c in SceneColliders().ToList())
            {
                Rigidbody rb = c.attachedRigidbody;
                if (rb != null && !rb.detectCollisions) continue;
                entries.Add(new Entry { collider = c, body = rb, bounds = c.WorldBounds() });
                lastBody[c] = rb;
            }

            var now = new HashSet<Pair>();
            for (int i = 0; i < entries.Count; i++)
                for (int j = i + 1; j < entries.Count; j++)
                {
                    Entry x = entries[i], y = entries[j];
                    if (x.body == null && y.body == null) continue;
                    if (ReferenceEquals(x.body, y.body)) continue;
                    // Contact between any two colliders, spheres included, is judged by overlap of
                    // their axis-aligned bounds, so two spheres whose bounding boxes meet near the
                    // corners get Enter and Stay messages though their surfaces never touch; Unity
                    // uses the real shapes.
                    if (!x.bounds.Intersects(y.bounds)) continue;
                    if (Physics.GetIgnoreLayerCollision(x.collider.gameObject.layer, y.collider.gameObject.layer)) continue;
                    bool trigger = x.collider.isTrigger || y.collider.isTrigger;
                    // Collision messages need a body that physics moves (not kinematic) on one side.
                    if (!trigger && !Dynamic(x.body) && !Dynamic(y.body)) continue;
                    bool order = x.collider.GetInstanceID() < y.collider.GetInstanceID();
                    now.Add(new Pair { a = order ? x.collider : y.collider, b = order ? y.collider : x.collider, trigger = trigger });
                }

            HashSet<Pair> before = touching;
            touching = now;
            var present = new HashSet<Collider>(entries.Select(e => e.collider), new RefEq<Collider>());
            foreach (Pair p in before)
            {
                if (now.Contains(p)) continue;
                // As in Unity, a collider that is disabled, deactivated or destroyed while touching sends no exit
                // ("Deactivating or destroying a Collider while it is inside a trigger volume will not register an on exit event").
                if (!present.Contains(p.a) || !present.Contains(p.b)) continue;
                Report(p, p.trigger ? "OnTriggerExit" : "OnCollisionExit");
            }
            foreach (Pair p in now)
                Report(p, before.Contains(p) ? (p.trigger ? "OnTriggerStay" : "OnCollisionStay") : (p.trigger ? "OnTriggerEnter" : "OnCollisionEnter"));

            // Forget the bodies of colliders that are gone.
            foreach (Collider c in lastBody.Keys.Where(c => c.destroyed).ToList())
                if (!touching.Any(p => ReferenceEquals(p.a, c) || ReferenceEquals(p.b, c))) lastBody.Remove(c);
        }

        static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }

        static void Report(Pair p, string message)
        {
            Send(p.a, p.b, message, p.trigger);
            Send(p.b, p.a, message, p.trigger);
        }

        static Rigidbody BodyOf(Collider c)
        {
            if (!c.destroyed && c.gameObject != null && !c.gameObject.destroyed) return c.attachedRigidbody;
            Rigidbody rb;
            return lastBody.TryGetValue(c, out rb) ? rb : null;
        }

        static void Send(Collider self, Collider other, string message, bool trigger)
        {
            if (self.destroyed || self.gameObject == null || self.gameObject.destroyed) return;
            Rigidbody selfBody = BodyOf(self);
            object arg = other;
            if (!trigger)
            {
                Rigidbody otherBody = BodyOf(other);
                arg = new Collision { otherCollider = other, otherBody = otherBody };
            }
            Deliver(self.gameObject, message, arg);
            if (selfBody != null && !selfBody.destroyed && selfBody.gameObject != self.gameObject) Deliver(selfBody.gameObject, message, arg);
        }

        static void Deliver(GameObject target, string message, object arg)
        {
            if (target == null || !target.activeInHierarchy) return;
            foreach (Component c in target.components.ToList())
                if (c is MonoBehaviour && c.awoken && !c.destroyed && Messages.Has(c, message)) Messages.Call(c, message, arg, true);
        }
    }
}
