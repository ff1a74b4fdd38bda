// Stands in for the legacy UnityEngine.Animation component, AnimationState and WrapMode (plain: one state per clip,
// its time advanced by scaled time while playing; Sample applies nothing).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float length => clip != null ? clip.length : 0;
        public float time { get; set; }
        public float speed { get; set; } = 1;
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        List<AnimationState> states;
        int last_Frame = -10;

        public Animation() { World_Registry<Animation>.Add(this); }

        List<AnimationState> States()
        {
            if (states != null) return states;
            states = new List<AnimationState>();
            var all = new List<AnimationClip>(clips ?? new List<AnimationClip>());
            if (clip != null && !all.Contains(clip)) all.Insert(0, clip);
            foreach (var c in all) if (c != null) states.Add(new AnimationState { clip = c, name = c.name, wrapMode = c.isLooping ? WrapMode.Loop : wrapMode });
            return states;
        }

        public AnimationState this[string name] => States().Find(s => s.name == name);
        public IEnumerator GetEnumerator() => States().GetEnumerator();
        public bool IsPlaying(string name) => this[name]?.enabled == true;

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            var s = this[animation];
            if (s == null) return false;
            foreach (var o in States()) if (o != s) o.enabled = false;
            s.enabled = true; s.time = 0;
            return true;
        }
        public void Sample() { }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init() => Stand_In.Hook(Stand_In_Phase.Animators, () =>
        {
            foreach (var a in World_Registry<Animation>.Live()) if (a.enabled) a.Advance(Time.deltaTime);
        });

        void Advance(float dt)
        {
            // Plays the default clip each time the object or component becomes enabled again.
            if (last_Frame != Time.frameCount - 1 && playAutomatically) Play();
            last_Frame = Time.frameCount;
            foreach (var s in States())
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                if (s.time < s.length) continue;
                // PingPong wraps back to the start like Loop here, while Unity plays the clip
                // backwards on every other pass.
                if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) s.time = s.length > 0 ? s.time % s.length : 0;
                else if (s.wrapMode != WrapMode.ClampForever) { s.enabled = false; s.time = 0; }
            }
        }
    }
}
