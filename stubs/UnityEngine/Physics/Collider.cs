// Stands in for UnityEngine.Collider, BoxCollider and SphereCollider (plain:
// world shapes are axis-aligned, from the transform position and lossy scale; rotation is ignored).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Collider() { World_Registry<Collider>.Add(this); }

        /// <summary>The Rigidbody on this object or its nearest parent.</summary>
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // World shape: a sphere (radius >= 0) or a box (radius < 0, half extents).
        internal virtual void World_Shape(out Vector3 center, out Vector3 half, out float radius) { center = transform.position; half = default; radius = 0; }

        internal Vector3 World_Center(Vector3 local, out Vector3 scale)
        {
            scale = transform.lossyScale;
            return transform.position + new Vector3(local.x * scale.x, local.y * scale.y, local.z * scale.z);
        }

        internal static float Max_Abs(Vector3 v) => Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override void World_Shape(out Vector3 c, out Vector3 half, out float radius)
        {
            c = World_Center(center, out var s);
            half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            radius = -1;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void World_Shape(out Vector3 c, out Vector3 half, out float r)
        {
            c = World_Center(center, out var s);
            half = default;
            r = radius * Max_Abs(s);
        }
    }
}
