// Stand-in only (not part of Unity): the physics step run in Stand_In_Phase.Fixed_Step. Moves the rigidbodies,
// then sends OnTriggerEnter/Stay/Exit and OnCollisionEnter/Stay/Exit for pairs of overlapping colliders of which
// at least one has a Rigidbody (collision messages need a non-kinematic body and two non-trigger colliders).
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Physics_Step
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Stand_In.Hook(Stand_In_Phase.Fixed_Step, Step);
            Stand_In.On_Reset(() => touching.Clear());
        }

        struct Pair { public Collider a, b; public bool trigger; }
        static Dictionary<(Collider, Collider), Pair> touching = new Dictionary<(Collider, Collider), Pair>();

        static void Step()
        {
            float dt = Time.deltaTime;
            foreach (var rb in World_Registry<Rigidbody>.Live()) rb.Step(dt);

            var cols = Physics.Colliders();
            var bodies = new Rigidbody[cols.Count];
            var shapes = new (Vector3 c, Vector3 h, float r)[cols.Count];
            for (int i = 0; i < cols.Count; i++)
            {
                bodies[i] = cols[i].attachedRigidbody;
                cols[i].World_Shape(out shapes[i].c, out shapes[i].h, out shapes[i].r);
            }
            var now = new Dictionary<(Collider, Collider), Pair>();
            for (int i = 0; i < cols.Count; i++)
            {
                if (bodies[i] == null) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    if (i == j || (bodies[j] != null && j < i) || bodies[i] == bodies[j]) continue;
                    if (Excluded(bodies[i], cols[j]) || Excluded(bodies[j], cols[i])) continue;
                    if (!Physics.Overlap(shapes[i].c, shapes[i].h, shapes[i].r, shapes[j].c, shapes[j].h, shapes[j].r)) continue;
                    bool trigger = cols[i].isTrigger || cols[j].isTrigger;
                    // Collisions need a body that is not kinematic.
                    if (!trigger && bodies[i].isKinematic && (bodies[j] == null || bodies[j].isKinematic)) continue;
                    now[(cols[i], cols[j])] = new Pair { a = cols[i], b = cols[j], trigger = trigger };
                }
            }
            var before = touching;
            touching = now;
            foreach (var kv in now) Send(kv.Value, before.ContainsKey(kv.Key) ? "Stay" : "Enter");
            foreach (var kv in before) if (!now.ContainsKey(kv.Key)) Send(kv.Value, "Exit");
        }

        static bool Excluded(Rigidbody rb, Collider other) => rb != null && (rb.excludeLayers.value & (1 << (other.gameObject.layer & 31))) != 0;

        static void Send(Pair p, string when)
        {
            To(p.a, p.b, p.trigger, when);
            To(p.b, p.a, p.trigger, when);
        }

        // Sends to the collider's object and to its body's object when that is another one.
        static void To(Collider self, Collider other, bool trigger, string when)
        {
            if (self == null || other == null) return;
            var rb = self.attachedRigidbody;
            object arg = other;
            if (!trigger)
            {
                var orb = other.attachedRigidbody;
                arg = new Collision { collider = other, rigidbody = orb, relativeVelocity = (rb != null ? rb.velocity : default) - (orb != null ? orb.velocity : default) };
            }
            string name = (trigger ? "OnTrigger" : "OnCollision") + when;
            var go = self.gameObject;
            if (go != null && go.activeInHierarchy) World_Message.Send(go, name, arg);
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy) World_Message.Send(rb.gameObject, name, arg);
        }
    }
}
