// Stand-in for the Unity Input System package: controls, devices (a Keyboard and a Mouse fed by the
// host through Stand_In.Key), control paths and ReadOnlyArray. Device state is latched at Frame_Begin.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        readonly TValue[] array;
        public ReadOnlyArray(TValue[] array) { this.array = array; }
        public int Count => array?.Length ?? 0;
        public TValue this[int index] => array != null ? array[index] : throw new IndexOutOfRangeException();
        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(array ?? new TValue[0])).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public static implicit operator ReadOnlyArray<TValue>(TValue[] array) => new ReadOnlyArray<TValue>(array);
    }
}

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        public string name { get; internal set; }
        public string shortDisplayName { get; internal set; }
        public InputDevice device { get; internal set; }
        internal readonly List<InputControl> child_List = new List<InputControl>();
        public ReadOnlyArray<InputControl> children => child_List.ToArray();

        /// <summary>Child control by name (case-insensitive); null when none.</summary>
        public InputControl TryGetChildControl(string childName)
            => child_List.FirstOrDefault(c => string.Equals(c.name, childName, StringComparison.OrdinalIgnoreCase));

        /// <summary>Current value (float for buttons, Vector2 for vectors).</summary>
        public virtual object ReadValueAsObject() => null;
        internal virtual float Magnitude => 0;
        internal virtual void Latch() { foreach (var c in child_List) c.Latch(); }
    }

    public class InputDevice : InputControl
    {
        internal T Add<T>(string controlName, string shortDisplay) where T : InputControl, new()
        {
            var c = new T { name = controlName, shortDisplayName = shortDisplay, device = this };
            child_List.Add(c);
            return c;
        }

        /// <summary>Display name of a control name, e.g. "w" -> "W", "upArrow" -> "Up Arrow".</summary>
        internal static string Display(string n)
        {
            if (n.Length == 1) return n.ToUpperInvariant();
            var s = new System.Text.StringBuilder();
            for (int i = 0; i < n.Length; i++)
            {
                if (i > 0 && char.IsUpper(n[i]) || i > 0 && char.IsDigit(n[i]) && !char.IsDigit(n[i - 1])) s.Append(' ');
                s.Append(i == 0 ? char.ToUpperInvariant(n[i]) : n[i]);
            }
            return s.ToString();
        }
    }

    public class Keyboard : InputDevice
    {
        public static Keyboard current { get; private set; }

        static readonly string[] key_Names =
        {
            "space", "enter", "tab", "backquote", "quote", "semicolon", "comma", "period", "slash", "backslash",
            "leftBracket", "rightBracket", "minus", "equals", "upArrow", "downArrow", "leftArrow", "rightArrow",
            "escape", "backspace", "delete", "insert", "home", "end", "pageUp", "pageDown", "capsLock",
            "leftShift", "rightShift", "leftAlt", "rightAlt", "leftCtrl", "rightCtrl", "numpadEnter",
        };
        static readonly Dictionary<string, string> short_Names = new Dictionary<string, string>
        {
            ["escape"] = "Esc", ["upArrow"] = "Up", ["downArrow"] = "Down", ["leftArrow"] = "Left", ["rightArrow"] = "Right",
            ["leftShift"] = "LShift", ["rightShift"] = "RShift", ["leftCtrl"] = "LCtrl", ["rightCtrl"] = "RCtrl",
            ["leftAlt"] = "LAlt", ["rightAlt"] = "RAlt", ["backquote"] = "`",
        };

        /// <summary>
        /// The key set is fixed to these names, so paths to other keys the package defines, such as
        /// printScreen, resolve to null here.
        /// </summary>
        internal Keyboard()
        {
            name = "Keyboard";
            var names = new List<string>();
            for (char c = 'a'; c <= 'z'; c++) names.Add(c.ToString());
            for (char c = '0'; c <= '9'; c++) names.Add(c.ToString());
            names.AddRange(key_Names);
            for (int i = 1; i <= 12; i++) names.Add("f" + i);
            for (int i = 0; i <= 9; i++) names.Add("numpad" + i);
            foreach (var n in names) Add<KeyControl>(n, short_Names.TryGetValue(n, out var sd) ? sd : Display(n));
        }

        internal static void Make() { current = new Keyboard(); }
    }

    public class Mouse : InputDevice
    {
        public static Mouse current { get; private set; }
        public ButtonControl leftButton { get; }
        public Vector2Control position { get; }

        /// <summary>
        /// Only leftButton and position exist on this mouse; the package's Mouse also has
        /// rightButton, middleButton, scroll and delta.
        /// </summary>
        internal Mouse()
        {
            name = "Mouse";
            leftButton = Add<ButtonControl>("leftButton", "LMB");
            position = Add<Vector2Control>("position", "Position");
        }

        internal static void Make() { current = new Mouse(); }
    }

    /// <summary>The devices and path resolution.</summary>
    public static class InputSystem
    {
        internal static int frame;
        /// <summary>
        /// Both devices are created here and are always present; in the package, Keyboard.current
        /// and Mouse.current are null when no such device exists.
        /// </summary>
        static InputSystem() { Keyboard.Make(); Mouse.Make(); }

        public static ReadOnlyArray<InputDevice> devices => new InputDevice[] { Keyboard.current, Mouse.current };

        /// <summary>Resolves "&lt;Keyboard&gt;/w", "/Keyboard/w" or "Keyboard/w" to a control; null when none.</summary>
        public static InputControl FindControl(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string p = path.Trim().TrimStart('/');
            int slash = p.IndexOf('/');
            string dev = (slash < 0 ? p : p.Substring(0, slash)).Trim('<', '>');
            var device = devices.FirstOrDefault(d => string.Equals(d.name, dev, StringComparison.OrdinalIgnoreCase));
            if (device == null) return null;
            if (slash < 0) return device;
            InputControl c = device;
            foreach (var part in p.Substring(slash + 1).Split('/'))
                if ((c = c?.TryGetChildControl(part)) == null) return null;
            return c;
        }

        /// <summary>Latches the host-fed state of every control for this frame.</summary>
        internal static void Update_Devices()
        {
            frame++;
            foreach (var d in devices) d.Latch();
        }
    }

    public static class InputControlPath
    {
        [Flags]
        public enum HumanReadableStringOptions { None = 0, UseShortNames = 4 }

        /// <summary>E.g. "&lt;Keyboard&gt;/w" -> "W [Keyboard]" (short control names only).</summary>
        public static string ToHumanReadableString(string path, HumanReadableStringOptions options = HumanReadableStringOptions.None)
        {
            // options is ignored: the short name is always used, whereas the package uses full
            // display names unless UseShortNames is set.
            if (string.IsNullOrEmpty(path)) return string.Empty;
            string p = path.TrimStart('/');
            int slash = p.IndexOf('/');
            if (slash < 0) return p;
            string dev = p.Substring(0, slash).Trim('<', '>');
            string ctl = p.Substring(slash + 1);
            var c = InputSystem.FindControl(path);
            return (c != null ? c.shortDisplayName : InputDevice.Display(ctl.Replace("/", " "))) + " [" + dev + "]";
        }

        /// <summary>True when the path names this control (or, as a prefix, its device).</summary>
        internal static bool Matches(string path, InputControl control)
        {
            if (string.IsNullOrEmpty(path) || control == null) return false;
            var found = InputSystem.FindControl(path);
            return found != null && (found == control || found == control.device);
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl
    {
        internal bool raw, cur, prev;
        internal int press_Frame = -1;

        public bool isPressed => cur;
        public bool wasPressedThisFrame => press_Frame == InputSystem.frame;
        public float ReadValue() => cur ? 1 : 0;
        public override object ReadValueAsObject() => ReadValue();
        internal override float Magnitude => ReadValue();

        internal override void Latch()
        {
            prev = cur;
            cur = raw;
            if (cur && !prev) press_Frame = InputSystem.frame;
        }
    }

    public class KeyControl : ButtonControl { }

    public class Vector2Control : InputControl
    {
        internal Vector2 value;
        public Vector2 ReadValue() => value;
        public override object ReadValueAsObject() => value;
        internal override float Magnitude => value.magnitude;
    }
}
