// Stand-in for Unity's Collider, BoxCollider and SphereCollider (engine API), written for headless runs; not the engine.
using System;

namespace UnityEngine
{
    /// <summary>A collider's shape is reduced to its world bounds (an AABB) for overlaps and casts.</summary>
    public class Collider : Component
    {
        bool enabledFlag = true;

        public Collider() { PhysicsWorld.Ensure(); }

        /// <summary>Unity's Collider has its own enabled flag (it is not a Behaviour).</summary>
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isTrigger { get; set; }

        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>The world-space axis-aligned box around the collider.</summary>
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        /// <summary>The collider's point nearest to the given point (the point itself when inside).</summary>
        internal virtual Vector3 ClosestPointOnShape(Vector3 position) { return WorldBounds().ClosestPoint(position); }

        /// <summary>Ray against the shape: distance along the (unit) direction and the surface normal.</summary>
        internal virtual bool RayTest(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            return PhysicsWorld.RayBox(WorldBounds(), origin, dir, maxDistance, out distance, out normal);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds WorldBounds()
        {
            Transform t = transform;
            Vector3 e = size * 0.5f;
            Vector3 first = t.TransformPoint(center - e);
            var b = new Bounds(first, Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                b.Encapsulate(t.TransformPoint(center + corner));
            }
            return b;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal override Bounds WorldBounds()
        {
            float r = WorldRadius;
            return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f);
        }

        internal override Vector3 ClosestPointOnShape(Vector3 position)
        {
            Vector3 c = WorldCenter, d = position - c;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? position : c + d.normalized * r;
        }

        internal override bool RayTest(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 c = WorldCenter, oc = origin - c;
            float r = WorldRadius;
            float b = Vector3.Dot(oc, dir);
            float cc = oc.sqrMagnitude - r * r;
            if (cc <= 0f) return false; // a ray that starts inside a collider does not hit it, as in Unity
            float disc = b * b - cc;
            if (disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f || t > maxDistance) return false;
            distance = t;
            normal = (origin + dir * t - c).normalized;
            return true;
        }
    }
}

namespace UnityEngine
{
    // 2D colliders only mark an object as touchable; the 2D physics is not simulated.
    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 offset { get; set; }
    }
}
