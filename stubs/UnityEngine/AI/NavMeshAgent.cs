// Stands in for UnityEngine.AI.NavMeshAgent and Unity.AI.Navigation.NavMeshSurface (plain: no nav mesh; the agent
// moves its object straight toward the destination at speed on the XZ plane each frame, after Update).
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float radius = 0.5f;
        public float height = 2;
        public bool updatePosition = true;

        Vector3 dest;
        bool has_Path;

        public NavMeshAgent() { World_Registry<NavMeshAgent>.Add(this); }

        public bool isStopped { get; }
        public Vector3 velocity { get; set; }

        public bool SetDestination(Vector3 target)
        {
            if (!(enabled && gameObject.activeInHierarchy)) return false;
            dest = target; has_Path = true;
            return true;
        }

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
        /// <summary>Plain: agents need no nav mesh, so there is nothing to build.</summary>
        public void BuildNavMesh() { }
    }
}
