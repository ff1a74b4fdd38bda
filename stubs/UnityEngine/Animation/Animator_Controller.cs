// Stands in for UnityEngine.RuntimeAnimatorController, AnimatorOverrideController and AnimationClip (plain: a controller
// asset lists its states, each with a length, a loop flag and animation events; loaded from JSON like
// { "type": "UnityEngine.RuntimeAnimatorController", "states": [ {"name", "length", "loop", "events": [ {"time", "function", "arg"} ]} ], "default": "Idle" }).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public List<Animator_State> states = new List<Animator_State>();
        /// <summary>The state entered first (the first listed when empty).</summary>
        public string @default;

        internal virtual List<Animator_State> Get_States() => states ?? new List<Animator_State>();

        internal Animator_State Find(string name) => Get_States().Find(s => s.name == name);

        internal Animator_State Find(int hash) =>
            Get_States().Find(s => Animator.StringToHash(s.name) == hash || Animator.StringToHash("Base Layer." + s.name) == hash);

        internal Animator_State Default_State()
        {
            var list = Get_States();
            return (string.IsNullOrEmpty(@default) ? null : Find(@default)) ?? (list.Count > 0 ? list[0] : null);
        }
    }

    /// <summary>Uses its own states when it lists any, else those of the controller it overrides.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        internal override List<Animator_State> Get_States() =>
            (states == null || states.Count == 0) && runtimeAnimatorController != null ? runtimeAnimatorController.Get_States() : base.Get_States();
    }

    /// <summary>Stand-in only: one state of a controller asset.</summary>
    [Serializable]
    public class Animator_State
    {
        public string name;
        public float length = 1;
        public bool loop;
        public List<Animator_Event> events = new List<Animator_Event>();

        [NonSerialized] AnimationClip clip;
        internal AnimationClip Clip => clip ??= new AnimationClip { name = name, length = length, isLooping = loop };
    }

    /// <summary>Stand-in only: an animation event; arg is converted to the receiving method's parameter
    /// (int, float, string, or "@Path" for an object from Resources).</summary>
    [Serializable]
    public class Animator_Event
    {
        public float time;
        public string function;
        public string arg;
    }

    public class AnimationClip : Object
    {
        public float length = 1;
        public bool isLooping;
    }
}
