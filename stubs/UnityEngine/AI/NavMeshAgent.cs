// Stands in for UnityEngine.AI.NavMeshAgent and Unity.AI.Navigation.NavMeshSurface (plain: no nav mesh; the agent
// moves its object straight toward the destination at speed on the XZ plane each frame, after Update).
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120;
        public float acceleration = 8;
        public float stoppingDistance;
        public bool autoBraking = true;
        public float radius = 0.5f;
        public float height = 2;
        public float baseOffset;
        public bool updatePosition = true;
        public bool updateRotation = true;

        Vector3 dest;
        bool has_Path;

        public NavMeshAgent() { World_Registry<NavMeshAgent>.Add(this); }

        public Vector3 destination { get => has_Path ? dest : transform.position; set => SetDestination(value); }
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }
        public bool hasPath => has_Path;
        public bool pathPending => false;
        public bool isOnNavMesh => (enabled && gameObject.activeInHierarchy);
        public Vector3 nextPosition { get => transform.position; set => transform.position = value; }
        public float remainingDistance { get { if (!has_Path) return 0; var d = dest - transform.position; return (float)Math.Sqrt(d.x * d.x + d.z * d.z); } }

        public bool SetDestination(Vector3 target)
        {
            if (!(enabled && gameObject.activeInHierarchy)) return false;
            dest = target; has_Path = true;
            return true;
        }

        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }
        public void ResetPath() { has_Path = false; velocity = default; }
        public void Move(Vector3 offset) => transform.position = transform.position + new Vector3(offset.x, 0, offset.z);

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init() => Stand_In.Hook(Stand_In_Phase.After_Update, () =>
        {
            foreach (var a in World_Registry<NavMeshAgent>.Live()) if (a.enabled) a.Step(Time.deltaTime);
        });

        void Step(float dt)
        {
            if (!has_Path || isStopped) { velocity = default; return; }
            var pos = transform.position;
            float dx = dest.x - pos.x, dz = dest.z - pos.z, dist = (float)Math.Sqrt(dx * dx + dz * dz);
            float left = dist - stoppingDistance;
            if (left <= 1e-4f) { velocity = default; if (dist <= 1e-4f) has_Path = false; return; }
            float step = Math.Min(speed * dt, left);
            velocity = new Vector3(dx / dist * speed, 0, dz / dist * speed);
            if (updatePosition && step > 0) transform.position = new Vector3(pos.x + dx / dist * step, pos.y, pos.z + dz / dist * step);
        }
    }
}

namespace Unity.AI.Navigation
{
    public class NavMeshSurface : UnityEngine.MonoBehaviour
    {
        public int agentTypeID;
        /// <summary>Plain: agents need no nav mesh, so there is nothing to build.</summary>
        public void BuildNavMesh() { }
        public void RemoveData() { }
    }
}
