// Stand-in only (not part of Unity): the frame runner that the host and the tests drive, and the
// phases that the other stand-ins (input, physics, animators, tweens) hook into.
// The runner itself (Run_Frame and the lifecycle calls between the phases) is in Stand_In_Loop.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Points in a frame where a stand-in system runs its step. Frame order:
    /// Frame_Begin, then per fixed step (FixedUpdate calls, Fixed_Step, WaitForFixedUpdate coroutines),
    /// Start, Update, coroutines, After_Update, Animators, Tweens, LateUpdate, End_Of_Frame
    /// (WaitForEndOfFrame coroutines), deferred destroys, Frame_End.</summary>
    public enum Stand_In_Phase
    {
        Frame_Begin,   // input devices and actions
        Fixed_Step,    // physics: trigger and collision messages, rigidbody motion, nav agents
        After_Update,  // after Update and the coroutines
        Animators,     // animator states and animation events
        Tweens,        // tweens and sequences
        Frame_End,     // after deferred destroys
    }

    public static partial class Stand_In
    {
        static readonly Dictionary<Stand_In_Phase, List<Action>> hooks = new Dictionary<Stand_In_Phase, List<Action>>();

        /// <summary>Adds a system's step to a phase (call it from a [ModuleInitializer]).</summary>
        public static void Hook(Stand_In_Phase phase, Action step)
        {
            if (!hooks.TryGetValue(phase, out var list)) hooks[phase] = list = new List<Action>();
            list.Add(step);
        }

        /// <summary>Runs the steps of one phase; an exception is logged and the others still run.</summary>
        internal static void Run_Phase(Stand_In_Phase phase)
        {
            if (!hooks.TryGetValue(phase, out var list)) return;
            foreach (var step in list.ToArray())
            {
                try { step(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
