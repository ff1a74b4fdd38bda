// Stand-in only (not part of Unity): the component lifecycle. Messages (Awake, OnEnable, Start, Update,
// FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit) are found by name on the runtime type,
// private and inherited ones included, the most derived declaration only, and cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Life
    {
        #region messages
        sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;
            public bool Ticks => Start != null || Update != null || FixedUpdate != null || LateUpdate != null;
        }
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, int), MethodInfo> named = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The most derived instance method of that name with n parameters (any visibility).</summary>
        internal static MethodInfo Find_Method(Type type, string name, int n)
        {
            var key = (type, name, n);
            if (named.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(Object) && m == null; t = t.BaseType)
                foreach (var c in t.GetMethods(Flags))
                    if (c.Name == name && !c.IsGenericMethodDefinition && c.GetParameters().Length == n) { m = c; break; }
            return named[key] = m;
        }

        static Messages Of(Type t)
        {
            if (cache.TryGetValue(t, out var m)) return m;
            MethodInfo F(string n) => Find_Method(t, n, 0);
            return cache[t] = new Messages
            {
                Awake = F("Awake"), OnEnable = F("OnEnable"), Start = F("Start"), Update = F("Update"),
                FixedUpdate = F("FixedUpdate"), LateUpdate = F("LateUpdate"), OnDisable = F("OnDisable"),
                OnDestroy = F("OnDestroy"), OnApplicationQuit = F("OnApplicationQuit"),
            };
        }

        static object Call(Component c, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try { return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e, c); return null; }
        }

        /// <summary>Calls a method by name with 0 or 1 argument; false when the type has none.</summary>
        internal static bool Call_Named(Component c, string name, object arg)
        {
            var one = Find_Method(c.GetType(), name, 1);
            var none = Find_Method(c.GetType(), name, 0);
            if (one != null && (arg != null || none == null)) Call(c, one, new[] { arg });
            else if (none != null) Call(c, none);
            else return false;
            return true;
        }
        #endregion

        #region activation
        // behaviours with Start/Update/FixedUpdate/LateUpdate, in the order they woke
        static readonly List<Component> ticking = new List<Component>();

        /// <summary>Brings one component to the state its object asks for: Awake once when the object is
        /// first active, OnEnable/OnDisable as active-and-enabled changes.</summary>
        internal static void Sync(Component c)
        {
            var go = c.go;
            if (c.destroyed || go == null || go.Is_Held) return;
            if (!c.awoken && go.activeInHierarchy)
            {
                c.awoken = true;
                // Update, FixedUpdate and LateUpdate run in the order the components woke, as kept
                // in this list; Unity orders scripts by the script execution order and otherwise
                // leaves their order undefined.
                if (Of(c.GetType()).Ticks) ticking.Add(c);
                Call(c, Of(c.GetType()).Awake);
            }
            bool want = !c.destroyed && c.awoken && go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
            if (want && !c.on) { c.on = true; Call(c, Of(c.GetType()).OnEnable); }
            else if (!want && c.on) { c.on = false; Call(c, Of(c.GetType()).OnDisable); }
            if (!go.activeInHierarchy && c is MonoBehaviour mb) Coroutines.Stop(mb, _ => true);
        }

        internal static void Sync_Tree(GameObject root)
        {
            if (root.Is_Held) return;
            foreach (var t in root.tf.Subtree())
                foreach (var c in t.go.components.ToArray()) Sync(c);
        }
        #endregion

        #region frame calls
        internal static void Run_Starts()
        {
            foreach (var c in ticking.ToArray())
                if (c.on && !c.started && !c.destroyed)
                {
                    c.started = true;
                    if (Call(c, Of(c.GetType()).Start) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                }
        }
        static void Run(Func<Messages, MethodInfo> pick)
        {
            foreach (var c in ticking.ToArray())
                if (c.on && c.started && !c.destroyed) Call(c, pick(Of(c.GetType())));
        }
        internal static void Run_Fixed_Updates() => Run(m => m.FixedUpdate);
        internal static void Run_Updates() => Run(m => m.Update);
        internal static void Run_Late_Updates() => Run(m => m.LateUpdate);

        internal static void Run_Quit()
        {
            foreach (var go in Scenes.All_Objects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c.awoken && !c.destroyed) Call(c, Of(c.GetType()).OnApplicationQuit);
        }
        #endregion

        #region destroy
        struct Pending { public Object obj; public float due; }
        static readonly List<Pending> pending = new List<Pending>();

        internal static void Queue_Destroy(Object obj, float t)
        {
            foreach (var p in pending) if (ReferenceEquals(p.obj, obj) && t <= 0) return;
            pending.Add(new Pending { obj = obj, due = Time.time + Math.Max(0, t) });
        }

        /// <summary>The deferred destroys whose time has come (end of frame).</summary>
        internal static void Run_Destroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = pending.FindAll(p => p.due <= Time.time + 1e-5f);
                if (due.Count == 0) return;
                pending.RemoveAll(p => p.due <= Time.time + 1e-5f);
                foreach (var p in due) if (!p.obj.destroyed) Destroy_Now(p.obj);
            }
        }

        internal static void Destroy_Now(Object obj)
        {
            if (obj.destroyed) return;
            // Objects that are neither GameObjects nor components, such as assets, are only marked
            // destroyed by the last branch, with no OnDisable or OnDestroy, while Unity sends both
            // to a ScriptableObject that is destroyed.
            if (obj is GameObject go) Destroy_Object(go);
            else if (obj is Transform) Debug.LogError("Destroying a Transform is not allowed; destroy its GameObject");
            else if (obj is Component c) Destroy_Component(c);
            else obj.destroyed = true;
        }

        static void Destroy_Component(Component c)
        {
            if (c.on) { c.on = false; Call(c, Of(c.GetType()).OnDisable); }
            if (c is MonoBehaviour mb) Coroutines.Stop(mb, _ => true);
            if (c.awoken) Call(c, Of(c.GetType()).OnDestroy);
            c.destroyed = true;
            c.go?.components.RemoveAll(x => ReferenceEquals(x, c));
            ticking.RemoveAll(x => ReferenceEquals(x, c));
        }

        static void Destroy_Object(GameObject root)
        {
            var all = root.tf.Subtree();
            // OnDisable for the whole tree first, then OnDestroy, as when the tree is torn down
            foreach (var t in all)
                foreach (var c in t.go.components.ToArray())
                {
                    if (c.on) { c.on = false; Call(c, Of(c.GetType()).OnDisable); }
                    if (c is MonoBehaviour mb) Coroutines.Stop(mb, _ => true);
                }
            foreach (var t in all)
                foreach (var c in t.go.components.ToArray())
                    if (c.awoken && !c.destroyed) Call(c, Of(c.GetType()).OnDestroy);
            foreach (var t in all)
            {
                foreach (var c in t.go.components) c.destroyed = true;
                t.go.destroyed = true;
            }
            var tf = root.tf;
            if (tf.parent_tf != null) tf.parent_tf.children.RemoveAll(x => ReferenceEquals(x, tf));
            else Scenes.Remove_Root(root, out _);
            ticking.RemoveAll(x => x.destroyed);
        }
        #endregion

        internal static void Reset()
        {
            pending.Clear();
            foreach (var r in Scenes.All_Roots()) Destroy_Now(r);
            ticking.Clear();
        }
    }
}
