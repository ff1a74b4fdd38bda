// Stands in for UnityEngine coroutines: Coroutine, YieldInstruction, WaitForSeconds, WaitForSecondsRealtime,
// WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, and the scheduler that runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string by_name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        // what it waits for
        internal Coroutines.Wait wait;
        internal int after_frame;     // resumes only in a later frame than this
        internal float until;         // scaled or unscaled time to reach
        internal object on;           // AsyncOperation or Coroutine waited for
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) => waitTime = time;
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < until;
                if (!wait) until = -1;
                return wait;
            }
        }
        public override void Reset() => until = -1;
    }

    // Stand-in only: the running coroutines, stepped by the frame loop.
    internal static class Coroutines
    {
        internal enum Wait { Frame, Seconds, End_Of_Frame = 3, Fixed = 4, Operation = 5, Other = 6 }
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string by_name)
        {
            if (owner.go == null || owner.destroyed || !owner.go.activeInHierarchy || owner.go.Is_Held)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            var co = new Coroutine { owner = owner, root = routine, by_name = by_name };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var co in running.ToArray())
                if (ReferenceEquals(co.owner, owner) && !co.done && which(co)) Finish(co);
        }
        internal static bool Any(MonoBehaviour owner, Predicate<Coroutine> which) =>
            running.Exists(co => ReferenceEquals(co.owner, owner) && !co.done && which(co));

        static void Finish(Coroutine co)
        {
            co.done = true;
            co.stack.Clear();
            running.Remove(co);
        }

        /// <summary>Runs the routine up to its next wait.</summary>
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { Finish(co); return; }
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex, co.owner); Finish(co); return; }
                if (co.done) return;   // stopped from inside
                if (!more) { co.stack.Pop(); continue; }
                object y = e.Current;
                co.after_frame = Time.frameCount;
                switch (y)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case Coroutine other:
                        if (other.done) continue;
                        co.wait = Wait.Other; co.on = other; return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        co.wait = Wait.Operation; co.on = op; return;
                    case WaitForSeconds w: co.wait = Wait.Seconds; co.until = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: co.wait = Wait.End_Of_Frame; return;
                    case WaitForFixedUpdate _: co.wait = Wait.Fixed; return;
                    default: co.wait = Wait.Frame; return;   // null and anything else: next frame
                }
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.after_frame >= Time.frameCount) return false;
            switch (co.wait)
            {
                case Wait.Frame: return true;
                case Wait.Seconds: return Time.time + 1e-5f >= co.until;
                case Wait.Operation: return ((AsyncOperation)co.on).isDone;
                case Wait.Other: return ((Coroutine)co.on).done;
                default: return false;
            }
        }

        // the coroutines waiting for this phase when it begins (one yielding again waits for the next one)
        static void Resume(Predicate<Coroutine> when)
        {
            foreach (var co in running.FindAll(when))
                if (!co.done) Step(co);
        }
        /// <summary>After Update: yield null, WaitForSeconds, operations and other coroutines.</summary>
        internal static void Run_After_Update() => Resume(Ready);
        internal static void Run_End_Of_Frame() => Resume(co => co.wait == Wait.End_Of_Frame);
        internal static void Run_Fixed() => Resume(co => co.wait == Wait.Fixed);

        internal static void Reset() { foreach (var co in running.ToArray()) Finish(co); }
    }
}
