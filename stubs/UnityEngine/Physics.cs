// Stand-in for the Unity engine: Collider, BoxCollider, RaycastHit and Physics ray and sphere casts.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Any collider but a box is taken as a unit sphere round its transform.</summary>
    public class Collider : Component
    {
        public bool enabled = true;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.one * 2f); }
        }

        /// <summary>Where a ray first meets this collider grown by radius; false when it misses or starts inside.</summary>
        internal virtual bool Cast(Ray ray, float radius, out float distance, out bool inside)
        {
            Vector3 c = transform.position;
            float r = 1f + radius;
            Vector3 m = ray.origin - c;
            float b = Vector3.Dot(m, ray.direction);
            float cc = Vector3.Dot(m, m) - r * r;
            float disc = b * b - cc;
            inside = cc <= 0f;
            distance = inside ? 0f : -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
            return inside || (b < 0f && disc >= 0f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>World box from the transform's position and lossyScale (rotation ignored).</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 s = Vector3.Scale(size, scale);
                return new Bounds(transform.position + Vector3.Scale(center, scale),
                    new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal override bool Cast(Ray ray, float radius, out float distance, out bool inside)
        {
            Bounds box = bounds;
            box.extents = box.extents + Vector3.one * radius;
            inside = box.Contains(ray.origin);
            return box.IntersectRay(ray, out distance);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    /// <summary>Casts against the enabled colliders of active objects; layers are not kept.</summary>
    public static class Physics
    {
        private static List<RaycastHit> Cast(Ray ray, float radius, float maxDistance, bool countInside)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled) continue;
                float distance;
                bool inside;
                if (!c.Cast(ray, radius, out distance, out inside) || distance > maxDistance) continue;
                if (inside && !countInside) continue;
                RaycastHit hit = new RaycastHit();
                hit.collider = c;
                hit.distance = distance;
                hit.point = ray.GetPoint(distance);
                hits.Add(hit);
            }
            return hits;
        }

        /// <summary>The nearest collider the ray enters; one it starts inside is not hit, as in Unity.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit hit in Cast(ray, 0f, maxDistance, false))
            {
                if (!found || hit.distance < hitInfo.distance) hitInfo = hit;
                found = true;
            }
            return found;
        }

        /// <summary>Every collider the sphere touches along the sweep, those it starts in at distance 0.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity)
        {
            return Cast(new Ray(origin, direction), radius, maxDistance, true).ToArray();
        }
    }
}
