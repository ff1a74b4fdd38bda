// Stands in for UnityEngine.Time, Debug, Application, Screen, Resolution, PlayerPrefs, Cursor,
// CursorLockMode and RuntimePlatform. Time is the stand-in's fixed frame step, not the wall clock.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Time
    {
        internal static float time_now, fixed_time, unscaled_time, delta, unscaled_delta;
        internal static bool in_fixed;
        static float scale = 1f;

        public static float time => in_fixed ? fixed_time : time_now;
        public static float deltaTime => in_fixed ? fixedDeltaTime : delta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime => unscaled_delta;
        public static float realtimeSinceStartup => unscaled_time;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int frameCount { get; internal set; }
        public static float timeScale
        {
            get => scale;
            set { if (value < 0) throw new ArgumentException("Time.timeScale can't be negative"); scale = value; }
        }

        internal static void Reset()
        {
            time_now = fixed_time = unscaled_time = delta = unscaled_delta = 0;
            in_fixed = false; scale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    public class Debug
    {
        public static void Log(object message) => Stand_In.Write(Text(message));
        public static void LogWarning(object message) => Stand_In.Write("[Warning] " + Text(message));
        public static void LogError(object message) { Stand_In.Error_Count++; Stand_In.Write("[Error] " + Text(message)); }
        public static void LogException(Exception exception)
        {
            Stand_In.Error_Count++;
            var lines = exception.ToString().Split('\n');   // without the reflection frames of the message calls
            Stand_In.Write("[Exception] " + string.Join("\n", Array.FindAll(lines, l => !l.Contains(" System.Reflection.") && !l.Contains(" UnityEngine.Life.Call("))));
        }
        public static void LogException(Exception exception, Object context) => LogException(exception);
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
        static string Text(object m) => m == null ? "Null" : m is Object o && !o ? "null" : m.ToString();
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2, Android = 11,
    }

    public class Application
    {
        static string data_path;
        /// <summary>The save folder (stand-in: settable; default ./save), made on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                data_path ??= Path.GetFullPath("save");
                Directory.CreateDirectory(data_path);
                return data_path;
            }
            set => data_path = value == null ? null : Path.GetFullPath(value);
        }
        /// <summary>
        /// Always WindowsPlayer in this stub, unlike Unity, which reports the platform the game
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get; } = RuntimePlatform.WindowsPlayer;
        /// <summary>
        /// A fixed version here, unlike Unity, which gives the version set in the project's Player
        /// settings.
        /// </summary>
        public static string version { get; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Opens nothing in this stub, unlike Unity, which hands the URL to the system.
        /// </summary>
        public static void OpenURL(string url) { }

        /// <summary>OnApplicationQuit on every behaviour, then the host stops (Stand_In.Quit_Requested).</summary>
        public static void Quit()
        {
            if (Stand_In.Quit_Requested) return;
            Life.Run_Quit();
            PlayerPrefs.Save();
            Stand_In.Quit_Requested = true;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public class Screen
    {
        /// <summary>
        /// Starts at 1920 x 1080 and changes only through SetResolution here, unlike Unity, which
        /// reports the current window size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// A fixed list in this stub, unlike Unity, which lists the modes the monitor supports.
        /// </summary>
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode { None, Locked }
    public class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    /// <summary>Kept as JSON in persistentDataPath/PlayerPrefs.json, written on every change.</summary>
    public class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loaded_from;
        static string File_Path => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loaded_from == File_Path) return values;
                loaded_from = File_Path;
                values = File.Exists(loaded_from)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loaded_from)) ?? new Dictionary<string, object>()
                    : new Dictionary<string, object>();
                return values;
            }
        }
        static void Set(string key, object v) { Values[key] = v; Save(); }
        static T Get<T>(string key, T fallback)
        {
            if (!Values.TryGetValue(key, out var v) || v == null) return fallback;
            try { return (T)Convert.ChangeType(v, typeof(T)); } catch { return fallback; }
        }

        public static void SetString(string key, string value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void Save()
        {
            if (values == null) return;
            File.WriteAllText(loaded_from, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
        internal static void Reset() { values = null; loaded_from = null; }
    }
}
