// Stands in for UnityEngine.Physics (overlap and raycast queries), RaycastHit and Collision (plain: axis-aligned
// shapes, layer-mask filter, triggers included, enabled colliders on active objects only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = ~(1 << 2);

        static bool In_Mask(Collider c, int mask) => (mask & (1 << (c.gameObject.layer & 31))) != 0;

        /// <summary>Enabled colliders on active objects, optionally filtered by a layer mask.</summary>
        internal static List<Collider> Colliders(int mask = AllLayers)
        {
            var list = World_Registry<Collider>.Live();
            list.RemoveAll(c => !c.enabled || !In_Mask(c, mask));
            return list;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var hits = new List<Collider>();
            foreach (var c in Colliders(layerMask))
                if (Overlap(c, position, default, radius)) hits.Add(c);
            return hits.ToArray();
        }

        /// <summary>The orientation is ignored: the box is axis-aligned.</summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
        {
            var hits = new List<Collider>();
            var half = new Vector3(Math.Abs(halfExtents.x), Math.Abs(halfExtents.y), Math.Abs(halfExtents.z));
            foreach (var c in Colliders(layerMask))
                if (Overlap(c, center, half, -1)) hits.Add(c);
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(origin, direction, out _, maxDistance, layerMask);

        /// <summary>Nearest hit of the ray against the colliders' shapes; a ray starting inside a shape does not hit it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            float len = (float)Math.Sqrt(Vector3.Dot(direction, direction));
            if (len < 1e-12f) return false;
            var d = direction / len;
            bool hit = false;
            foreach (var c in Colliders(layerMask))
            {
                c.World_Shape(out var center, out var half, out var r);
                if (!(r >= 0 ? Ray_Sphere(origin, d, center, r, out var t, out var n) : Ray_Box(origin, d, center, half, out t, out n))) continue;
                if (t > maxDistance || (hit && t >= hitInfo.distance)) continue;
                hit = true;
                hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
            }
            return hit;
        }

        #region Shapes
        // A query shape is a sphere (radius >= 0) or a box with half extents (radius < 0).
        internal static bool Overlap(Collider c, Vector3 center, Vector3 half, float radius)
        {
            c.World_Shape(out var c2, out var h2, out var r2);
            return Overlap(c2, h2, r2, center, half, radius);
        }

        internal static bool Overlap(Vector3 c1, Vector3 h1, float r1, Vector3 c2, Vector3 h2, float r2)
        {
            if (r1 >= 0 && r2 >= 0) { var v = c1 - c2; return Vector3.Dot(v, v) <= (r1 + r2) * (r1 + r2); }
            if (r1 < 0 && r2 < 0)
                return Math.Abs(c1.x - c2.x) <= h1.x + h2.x && Math.Abs(c1.y - c2.y) <= h1.y + h2.y && Math.Abs(c1.z - c2.z) <= h1.z + h2.z;
            if (r1 >= 0) return Overlap(c2, h2, r2, c1, h1, r1);
            // Box 1 against sphere 2: distance from the sphere's centre to the box's nearest point.
            float dx = Math.Max(Math.Abs(c2.x - c1.x) - h1.x, 0), dy = Math.Max(Math.Abs(c2.y - c1.y) - h1.y, 0), dz = Math.Max(Math.Abs(c2.z - c1.z) - h1.z, 0);
            return dx * dx + dy * dy + dz * dz <= r2 * r2;
        }

        static bool Ray_Sphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out Vector3 n)
        {
            t = 0; n = default;
            var m = o - c;
            float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0) return false;
            float disc = b * b - cc;
            if (b > 0 || disc < 0) return false;
            t = -b - (float)Math.Sqrt(disc);
            var p = o + d * t - c;
            n = r > 0 ? p / r : new Vector3(0, 1, 0);
            return true;
        }

        static bool Ray_Box(Vector3 o, Vector3 d, Vector3 c, Vector3 h, out float t, out Vector3 n)
        {
            t = 0; n = default;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x - c.x : i == 1 ? o.y - c.y : o.z - c.z;
                float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
                if (Math.Abs(di) < 1e-12f) { if (Math.Abs(oi) > hi) return false; continue; }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                float s = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false;
            t = tmin;
            n = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
            return true;
        }
        #endregion
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        /// <summary>
        /// Always the collider's transform here; Unity gives the transform of the collider's
        /// attached Rigidbody when there is one, so a hit on a child collider of a body reports the
        /// body's transform there.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>What OnCollisionEnter/Stay/Exit receive: the other collider and its body.</summary>
    public class Collision
    {
        /// <summary>
        /// No contact points or impulse are filled in here, unlike Unity's Collision, which offers
        /// contacts and impulse.
        /// </summary>
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }
}
