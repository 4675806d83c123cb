// Stand-in for Unity's physics queries: box and sphere colliders in world space, hit by rays with the layer mask honoured.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        internal Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Collider : Component
    {
        public bool enabled = true;

        public Bounds bounds
        {
            get { return WorldBounds(); }
        }

        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        // Distance along the ray to where it enters this collider, or -1 when it misses.
        internal virtual float Intersect(Ray ray, float maxDistance)
        {
            // Any collider type other than box or sphere is never hit here, whereas Unity tests
            // the real shape of every collider.
            return -1f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds()
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 extents = Vector3.zero;
            Vector3 half = size * 0.5f;
            // The world box that holds the (possibly turned) local box.
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                Vector3 d = transform.TransformPoint(center + corner) - c;
                extents = new Vector3(Math.Max(extents.x, Math.Abs(d.x)), Math.Max(extents.y, Math.Abs(d.y)), Math.Max(extents.z, Math.Abs(d.z)));
            }
            return new Bounds(c, extents * 2f);
        }

        internal override float Intersect(Ray ray, float maxDistance)
        {
            // Work in the box's own space, where it is axis-aligned; the ray parameter is the same in both spaces.
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size * 0.5f;
            Vector3 max = center + size * 0.5f;
            float tMin = 0f;
            float tMax = maxDistance;
            if (!Slab(o.x, d.x, min.x, max.x, ref tMin, ref tMax)
                || !Slab(o.y, d.y, min.y, max.y, ref tMin, ref tMax)
                || !Slab(o.z, d.z, min.z, max.z, ref tMin, ref tMax))
            {
                return -1f;
            }
            // A ray starting inside the box gets a hit at distance 0 here, and the sphere test
            // below does the same; Unity's raycasts do not report a collider that contains the
            // ray's origin.
            return tMin;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-8f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d;
            float t2 = (max - o) / d;
            if (t1 > t2)
            {
                float t = t1;
                t1 = t2;
                t2 = t;
            }
            tMin = Math.Max(tMin, t1);
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal override Bounds WorldBounds()
        {
            float r = WorldRadius();
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }

        internal override float Intersect(Ray ray, float maxDistance)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius();
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float q = oc.sqrMagnitude - r * r;
            if (q <= 0f)
            {
                return 0f;
            }
            float disc = b * b - q;
            if (disc < 0f || b > 0f)
            {
                return -1f;
            }
            float t = -b - (float)Math.Sqrt(disc);
            return t <= maxDistance ? t : -1f;
        }
    }

    public static class Physics
    {
        // Every layer but Unity's "Ignore Raycast" (2).
        const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float t = c.Intersect(ray, maxDistance);
                if (t < 0f)
                {
                    continue;
                }
                RaycastHit hit = new RaycastHit();
                hit.collider = c;
                hit.distance = t;
                hit.point = ray.GetPoint(t);
                hits.Add(hit);
            }
            // Nearest first.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            // Unity gives RaycastAll results in no set order, so callers that rely on this sorting
            // will behave differently there.
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, DefaultRaycastLayers);
        }
    }
}
