// Stands in for UnityEngine.Events: UnityAction delegates, UnityEvent (0..2 args) and UnityEventBase.
// Persistent calls (the ones a prefab wires) run first, then listeners added in code; an exception in
// one listener is logged and the others still run. RemoveAllListeners removes code listeners only.
// Stand-in only: Add_Persistent_Call (used by the asset loader) and Clone_Persistent (used by Instantiate).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Stand-in only: one call wired in the asset (target object, method name, optional fixed argument).</summary>
    public sealed class Persistent_Call
    {
        public Object target;
        public string method;
        public object arg;
        public bool has_Arg;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> calls = new List<Delegate>();
        readonly List<Persistent_Call> persistent = new List<Persistent_Call>();

        protected void Add_Call(Delegate d) { if (d != null) calls.Add(d); }
        protected void Remove_Call(Delegate d) { if (d != null) calls.RemoveAll(c => c.Equals(d)); }

        /// <summary>Removes the listeners added in code (not the persistent ones), as Unity does.</summary>
        public void RemoveAllListeners() => calls.Clear();

        #region Persistent calls (stand-in only)
        /// <summary>Wires a call to the named method (public or private) on target. With an argument the
        /// method gets it (converted to its parameter type); without one it gets the event's arguments
        /// when it takes them, or nothing.</summary>
        public void Add_Persistent_Call(Object target, string method, object arg)
        {
            persistent.Add(new Persistent_Call { target = target, method = method, arg = arg, has_Arg = arg != null });
        }

        /// <summary>A new event of the same type carrying the persistent calls, targets passed through remap
        /// (listeners added in code are not copied, as in Instantiate).</summary>
        internal UnityEventBase Clone_Persistent(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var p in persistent)
                copy.persistent.Add(new Persistent_Call { target = remap != null ? remap(p.target) : p.target, method = p.method, arg = p.arg, has_Arg = p.has_Arg });
            return copy;
        }

        void Run_Persistent(Persistent_Call p, object[] args)
        {
            if (p.target == null) return;   // destroyed or missing target: skipped like Unity
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            var methods = new List<MethodInfo>();
            for (var t = p.target.GetType(); t != null; t = t.BaseType)
                methods.AddRange(t.GetMethods(flags | BindingFlags.DeclaredOnly).Where(m => m.Name == p.method && !m.IsGenericMethodDefinition));

            if (p.has_Arg)
            {
                var m1 = methods.FirstOrDefault(m => m.GetParameters().Length == 1);
                if (m1 != null) { m1.Invoke(p.target, new[] { Convert_Arg(p.arg, m1.GetParameters()[0].ParameterType) }); return; }
            }
            else if (args.Length > 0)
            {
                var md = methods.FirstOrDefault(m => Accepts(m.GetParameters(), args));
                if (md != null) { md.Invoke(p.target, args); return; }
            }
            var m0 = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (m0 == null) throw new MissingMethodException($"UnityEvent persistent call: no method {p.target.GetType().Name}.{p.method} fits");
            m0.Invoke(p.target, null);
        }

        static bool Accepts(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++)
            {
                var t = ps[i].ParameterType;
                if (args[i] == null ? t.IsValueType : !t.IsInstanceOfType(args[i])) return false;
            }
            return true;
        }

        static object Convert_Arg(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (v is JToken j) return j.ToObject(t);
            if (t.IsEnum) return v is string s ? Enum.Parse(t, s) : Enum.ToObject(t, v);
            return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion

        /// <summary>Runs the persistent calls with args, then each code listener through run.</summary>
        protected void Invoke_All(object[] args, Action<Delegate> run)
        {
            foreach (var p in persistent.ToArray())
            {
                try { Run_Persistent(p, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                catch (Exception e) { Debug.LogException(e); }
            }
            foreach (var d in calls.ToArray())
            {
                try { run(d); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add_Call(call);
        public void RemoveListener(UnityAction call) => Remove_Call(call);
        public void Invoke() => Invoke_All(Array.Empty<object>(), d => ((UnityAction)d)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add_Call(call);
        public void RemoveListener(UnityAction<T0> call) => Remove_Call(call);
        public void Invoke(T0 arg0) => Invoke_All(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add_Call(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove_Call(call);
        public void Invoke(T0 arg0, T1 arg1) => Invoke_All(new object[] { arg0, arg1 }, d => ((UnityAction<T0, T1>)d)(arg0, arg1));
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
    }
}
