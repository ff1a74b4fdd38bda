// Stands in for UnityEngine.AudioSource (plain: no sound; a clip "plays" for its length,
// scaled by pitch, in unscaled time; one-shots count as playing too).
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;

        bool playing, paused;
        float play_Time;
        readonly List<float> one_Shots = new List<float>();   // seconds left of each one-shot
        int last_Frame = -10, start_Frame;

        public AudioSource() { World_Registry<AudioSource>.Add(this); }

        public bool isPlaying => (playing && !paused) || one_Shots.Count > 0;
        public float time { get => play_Time; set => play_Time = Math.Max(0, value); }

        public void Play() { if (clip == null || !enabled) return; start_Frame = Time.frameCount; playing = true; paused = false; play_Time = 0; }
        public void Stop() { playing = false; paused = false; play_Time = 0; one_Shots.Clear(); }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
        /// <summary>
        /// volumeScale is ignored, since nothing is heard; in Unity it scales the one-shot's
        /// loudness.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip == null) return; start_Frame = Time.frameCount; one_Shots.Add(clip.length / Math.Max(Math.Abs(pitch), 0.01f)); }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init() => Stand_In.Hook(Stand_In_Phase.After_Update, () =>
        {
            foreach (var s in World_Registry<AudioSource>.Live()) s.Advance(Time.unscaledDeltaTime);
        });

        void Advance(float dt)
        {
            int prev = last_Frame;
            last_Frame = Time.frameCount;
            if (!enabled) { Stop(); last_Frame = -10; return; }
            // Back from inactive or disabled (or new): what played before stops, and playOnAwake starts the clip.
            if (prev != Time.frameCount - 1)
            {
                if (start_Frame <= prev) Stop();
                if (playOnAwake && !playing) Play();
            }
            for (int i = one_Shots.Count - 1; i >= 0; i--) if ((one_Shots[i] -= dt) <= 0) one_Shots.RemoveAt(i);
            if (!playing || paused || clip == null) return;
            play_Time += dt * Math.Abs(pitch);
            if (play_Time < clip.length) return;
            if (loop && clip.length > 0) play_Time %= clip.length; else { playing = false; play_Time = 0; }
        }
    }
}
