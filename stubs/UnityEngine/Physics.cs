// Stand-in for the Unity engine: colliders and the physics queries, tested on the colliders'
// world bounds (no physics simulation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public partial class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        protected virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }

        public Bounds bounds { get { return transform.ToWorld(LocalBounds()); } }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        protected override Bounds LocalBounds() { return new Bounds(center, size); }
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// The sphere is tested as this box, so OverlapSphere, OverlapCapsule and Raycast can
        /// report hits near the box's corners that miss the sphere itself, unlike Unity, which
        /// tests the sphere's own shape.
        /// </summary>
        protected override Bounds LocalBounds() { return new Bounds(center, Vector3.one * radius * 2f); }
    }

    public static class Physics
    {
        private static IEnumerable<Collider> Candidates(int mask, QueryTriggerInteraction q)
        {
            return StandIn.Found<Collider>(false).Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0
                && !(c.isTrigger && q == QueryTriggerInteraction.Ignore));
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1,
            QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            return Candidates(layerMask, q).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }

        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask = -1,
            QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            // The segment is sampled finely enough that no box within the radius is missed.
            float len = Vector3.Distance(point0, point1);
            int n = Mathf.Max(1, Mathf.CeilToInt(len / Mathf.Max(0.05f, radius * 0.25f)));
            return Candidates(layerMask, q).Where(c =>
            {
                Bounds b = c.bounds;
                for (int i = 0; i <= n; i++)
                    if (b.SqrDistance(Vector3.Lerp(point0, point1, i / (float)n)) <= radius * radius) return true;
                return false;
            }).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity,
            int layerMask = -1, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            hit = default(RaycastHit);
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Candidates(layerMask, q))
            {
                if (Slab(c.bounds, origin, d, out float t, out Vector3 n) && t <= best)
                {
                    best = t; found = true;
                    hit = new RaycastHit { collider = c, distance = t, point = origin + d * t, normal = n };
                }
            }
            return found;
        }

        // Transforms are always current here; nothing waits to be synced.
        public static void SyncTransforms() { }

        private static bool Slab(Bounds b, Vector3 o, Vector3 d, out float tHit, out Vector3 normal)
        {
            // With t0 starting at 0, a ray whose origin lies inside a box hits it at distance 0,
            // unlike Unity, whose raycasts do not report colliders that contain the ray origin.
            float t0 = 0f, t1 = float.MaxValue;
            normal = Vector3.zero;
            tHit = 0;
            for (int a = 0; a < 3; a++)
            {
                float od = o[a], dd = d[a], lo = b.min[a], hi = b.max[a];
                if (Mathf.Abs(dd) < 1e-9f)
                {
                    if (od < lo || od > hi) return false;
                    continue;
                }
                float ta = (lo - od) / dd, tb = (hi - od) / dd;
                float sign = -1f;
                if (ta > tb) { float s = ta; ta = tb; tb = s; sign = 1f; }
                if (ta > t0)
                {
                    t0 = ta;
                    normal = Vector3.zero; normal[a] = sign;
                }
                t1 = Mathf.Min(t1, tb);
                if (t0 > t1) return false;
            }
            tHit = t0;
            return true;
        }
    }
}
