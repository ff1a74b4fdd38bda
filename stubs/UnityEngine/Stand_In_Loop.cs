// Stand-in only (not part of Unity): the frame runner (the Unity player loop) for the host and the tests,
// the log sink, and Reset for tests. The phases are in Stand_In.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Stand_In
    {
        /// <summary>Real seconds per frame (unscaled); deltaTime is this times Time.timeScale.</summary>
        public static float Frame_Step = 0.02f;
        /// <summary>Where Debug lines go (Console.Out by default).</summary>
        public static Action<string> Log_Sink = Console.Out.WriteLine;
        /// <summary>Set by Application.Quit() after OnApplicationQuit ran.</summary>
        public static bool Quit_Requested;
        /// <summary>Errors and exceptions logged since the start (or Reset).</summary>
        public static int Error_Count;

        static readonly List<Action> reset_steps = new List<Action>();
        /// <summary>Adds a system's own clean-up to Reset (call it from a [ModuleInitializer]).</summary>
        public static void On_Reset(Action step) => reset_steps.Add(step);

        internal static void Write(string line) => Log_Sink?.Invoke(line);

        #region frames
        public static void Run_Frame()
        {
            Time.frameCount++;
            Time.unscaled_delta = Frame_Step;
            Time.unscaled_time += Frame_Step;
            Time.delta = Math.Min(Frame_Step, Time.maximumDeltaTime) * Time.timeScale;
            Time.time_now += Time.delta;

            Scenes.Run_Operations();
            Run_Phase(Stand_In_Phase.Frame_Begin);
            Life.Run_Starts();
            float step = Time.fixedDeltaTime;
            while (step > 0 && Time.fixed_time + step <= Time.time_now + 1e-5f)
            {
                Time.fixed_time += step;
                Time.in_fixed = true;
                try
                {
                    Life.Run_Fixed_Updates();
                    Run_Phase(Stand_In_Phase.Fixed_Step);
                    Coroutines.Run_Fixed();
                }
                finally { Time.in_fixed = false; }
            }
            Life.Run_Starts();
            Life.Run_Updates();
            Coroutines.Run_After_Update();
            Run_Phase(Stand_In_Phase.After_Update);
            Run_Phase(Stand_In_Phase.Animators);
            Run_Phase(Stand_In_Phase.Tweens);
            Life.Run_Late_Updates();
            Coroutines.Run_End_Of_Frame();
            Life.Run_Destroys();
            Run_Phase(Stand_In_Phase.Frame_End);
        }

        public static void Run_Frames(int n) { for (int i = 0; i < n; i++) Run_Frame(); }

        /// <summary>Runs frames for that many real (unscaled) seconds.</summary>
        public static void Run_Seconds(float seconds) => Run_Frames((int)Math.Ceiling(seconds / Frame_Step - 1e-4));

        /// <summary>Runs frames until the condition holds (checked before each frame) or the seconds pass.</summary>
        public static bool Run_Until(Func<bool> condition, float max_seconds)
        {
            for (float t = 0; t <= max_seconds; t += Frame_Step)
            {
                if (condition()) return true;
                Run_Frame();
            }
            return condition();
        }
        #endregion

        /// <summary>For tests: destroys everything and resets time, scenes, prefs cache and the flags; the
        /// registered hooks stay, and each system's On_Reset step runs.</summary>
        public static void Reset()
        {
            Coroutines.Reset();
            Life.Reset();
            Scenes.Reset();
            Time.Reset();
            Frame_Step = 0.02f;
            PlayerPrefs.Reset();
            Quit_Requested = false;
            Error_Count = 0;
            foreach (var step in reset_steps.ToArray())
            {
                try { step(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
