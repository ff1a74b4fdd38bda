// Stands in for UnityEngine.GameObject: name, tag, layer, active state, components and their lookup.
//
// Hooks for the deep copy and the asset loader (stubs/UnityEngine/Serial), all internal:
// - `new GameObject(name, held: true)`: an object outside every scene whose lifecycle is suspended (no
//   Awake/OnEnable, not found by FindObjectsOfType, not destroyed by scene loads). Children parented under
//   a held object (transform.SetParent(p, false)) are held too. Prefab templates stay held for ever.
// - `go.Add_Component_Raw(Type t)`: adds a component without any message (a RectTransform replaces the
//   Transform, keeping the hierarchy). Set its fields afterwards.
// - `GameObject.Run_Awake_Tree(root)`: releases a held root (it enters the active scene if it has no parent)
//   and runs Awake/OnEnable on its active part, in hierarchy order, as Instantiate does.
// - Stand_In_Serializer.Clone(original) must return a held copy; Object.Instantiate then names it
//   "<name>(Clone)", parents it and calls Run_Awake_Tree.
// - `go.components` (List<Component>, Transform first) lists the components in order.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        internal bool active_self = true;
        internal bool held;               // outside the scenes, lifecycle suspended (prefab templates, copies under construction)
        internal int scene_handle;        // meaningful on roots

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool held)
        {
            this.name = name;
            this.held = held;
            tf = new Transform();
            Attach(tf);
            if (!held) Scenes.Add_Root(this, Scenes.Active_Handle);
        }

        public GameObject gameObject => this;
        public Transform transform => tf;
        public Scene scene => new Scene(tf.root.gameObject.scene_handle);

        #region active state
        public bool activeSelf => active_self;
        public bool activeInHierarchy => active_self && (tf.parent == null || tf.parent.gameObject.activeInHierarchy);
        internal bool Is_Held => held || (tf.parent != null && tf.parent.gameObject.Is_Held);

        public void SetActive(bool value)
        {
            if (active_self == value || destroyed) return;
            active_self = value;
            Life.Sync_Tree(this);
        }
        #endregion

        #region components
        void Attach(Component c)
        {
            c.go = this;
            c.name_value = null;
            components.Add(c);
        }

        internal Component Add_Component_Raw(Type t)
        {
            if (t == typeof(Transform)) return tf;
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (t.IsInstanceOfType(tf)) return tf;
                var rt = (Transform)Activator.CreateInstance(t, true);
                rt.Take_Over(tf);
                rt.go = this;
                components[components.IndexOf(tf)] = rt;
                tf = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            return c;
        }

        public Component AddComponent(Type t)
        {
            if (destroyed) return null;
            if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) { Debug.LogError("AddComponent: not a component type " + t); return null; }
            var c = Add_Component_Raw(t);
            Stand_In_Serializer.Init_Fields(c); // serialized lists, strings and events are never null
            Life.Sync(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal static bool Is(Component c, Type t) => c != null && !c.destroyed && t.IsInstanceOfType(c);

        public Component GetComponent(Type t)
        {
            foreach (var c in components) if (Is(c, t)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (var c in components) if (Is(c, typeof(T))) results.Add((T)(object)c);
        }

        // Depth first in sibling order, the object itself first; inactive objects skipped unless asked.
        void Collect_Children(Type t, bool include_inactive, List<Component> into, bool first_only)
        {
            if (!include_inactive && !activeInHierarchy) return;
            foreach (var c in components)
                if (Is(c, t)) { into.Add(c); if (first_only) return; }
            foreach (var ch in tf.children.ToArray())
            {
                ch.gameObject.Collect_Children(t, include_inactive, into, first_only);
                if (first_only && into.Count > 0) return;
            }
        }
        public Component GetComponentInChildren(Type t, bool includeInactive = false)
        {
            var l = new List<Component>();
            Collect_Children(t, includeInactive, l, true);
            return l.Count > 0 ? l[0] : null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            var l = new List<Component>();
            Collect_Children(typeof(T), includeInactive, l, false);
            results.Clear();
            foreach (var c in l) results.Add((T)(object)c);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = tf; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var c = t.gameObject.GetComponent(typeof(T));
                    if (c != null) return (T)(object)c;
                }
            return default;
        }
        #endregion

        #region messages
        /// <summary>Calls the named method (any visibility, 0 or 1 parameter) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) found |= Life.Call_Named(c, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        #endregion

        public static void Run_Awake_Tree(GameObject root)
        {
            foreach (var t in root.tf.Subtree()) t.gameObject.held = false;
            if (root.tf.parent == null && !root.destroyed && !Scenes.Is_Root(root)) Scenes.Add_Root(root, Scenes.Active_Handle);
            Life.Sync_Tree(root);
        }
    }

    public enum SendMessageOptions { RequireReceiver }
}
