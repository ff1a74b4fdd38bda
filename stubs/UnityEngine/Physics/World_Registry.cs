// Stand-in only (not part of Unity): the lists of live engine components that the physics, animator,
// audio, camera and nav-agent stand-ins step or search, and Unity-style message sending by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Every instance of T made and not yet destroyed; Live() gives those on active objects in the
    /// scenes (not prefab templates).</summary>
    internal static class World_Registry<T> where T : Component
    {
        static readonly List<T> all = new List<T>();

        public static void Add(T c) => all.Add(c);

        public static List<T> Live()
        {
            all.RemoveAll(c => c == null);
            return all.FindAll(c => c.gameObject != null && c.gameObject.activeInHierarchy && !c.gameObject.Is_Held);
        }
    }

    /// <summary>Unity-style messages: the named method (any visibility, most derived, 0 or 1 parameter) on
    /// every MonoBehaviour of an object.</summary>
    internal static class World_Message
    {
        /// <summary>Sends arg as it is; with convert, arg is an animation event's text, turned into the
        /// receiving method's parameter type. Returns whether any behaviour had the method.</summary>
        public static bool Send(GameObject go, string name, object arg = null, bool convert = false)
        {
            if (go == null) return false;
            bool any = false;
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                object a = arg;
                if (convert)
                {
                    var one = Life.Find_Method(mb.GetType(), name, 1);
                    bool empty = string.IsNullOrEmpty(arg as string);
                    a = one == null || (empty && Life.Find_Method(mb.GetType(), name, 0) != null) ? null : Convert_Arg(arg as string, one.GetParameters()[0].ParameterType);
                }
                any |= Life.Call_Named(mb, name, a);
            }
            return any;
        }

        static object Convert_Arg(string s, Type type)
        {
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            if (type == typeof(string)) return s ?? "";
            if (type == typeof(int)) return int.TryParse(s, System.Globalization.NumberStyles.Integer, inv, out var i) ? i : 0;
            if (type == typeof(float)) return float.TryParse(s, System.Globalization.NumberStyles.Float, inv, out var f) ? f : 0f;
            if (type == typeof(bool)) return s == "true" || s == "True" || s == "1";
            if (type.IsEnum) return string.IsNullOrEmpty(s) ? Activator.CreateInstance(type) : Enum.Parse(type, s);
            // An object argument is a Resources path, written "@Path" like other asset references.
            if (typeof(Object).IsAssignableFrom(type) && !string.IsNullOrEmpty(s)) return Resources.Load<Object>(s.TrimStart('@'));
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
