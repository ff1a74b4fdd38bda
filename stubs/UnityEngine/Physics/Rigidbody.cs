// Stands in for UnityEngine.Rigidbody and ForceMode (plain: moved by its velocity each fixed step, forces and drag;
// no gravity, no collision response).
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags] public enum RigidbodyConstraints { FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        [NonSerialized] public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        /// <summary>Frozen position axes keep no velocity (rotation is not simulated).</summary>
        public RigidbodyConstraints constraints;
        /// <summary>Layers whose colliders this body gets no contacts with.</summary>
        public LayerMask excludeLayers;

        // Forces wait for the next fixed step, as in Unity: accelerations and instant velocity changes.
        [NonSerialized] internal Vector3 pending_Accel, pending_Dv;

        public Rigidbody() { World_Registry<Rigidbody>.Add(this); }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float m = mass > 0 ? mass : 1;
            switch (mode)
            {
                case ForceMode.Force: pending_Accel += force / m; break;
                case ForceMode.Acceleration: pending_Accel += force; break;
                case ForceMode.Impulse: pending_Dv += force / m; break;
                default: pending_Dv += force; break;
            }
        }

        internal void Step(float dt)
        {
            if (isKinematic) { pending_Accel = pending_Dv = default; return; }
            velocity = velocity + pending_Accel * dt + pending_Dv;
            pending_Accel = pending_Dv = default;
            velocity = velocity * Math.Max(0f, 1f - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            if (Vector3.Dot(velocity, velocity) > 0) transform.position = transform.position + velocity * dt;
        }
    }
}
