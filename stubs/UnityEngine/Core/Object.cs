// Stands in for UnityEngine.Object: names, instance ids, "fake null" after destruction, Destroy
// (deferred to the end of the frame), DontDestroyOnLoad, Find*, Instantiate (deep copy by the serial
// stand-in, then parenting and the lifecycle here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int next_id;
        readonly int instance_id = --next_id;
        internal bool destroyed;
        internal string name_value;

        public string name
        {
            get => this is Component c && c.go != null ? c.go.name_value : name_value;
            set { if (this is Component c && c.go != null) c.go.name_value = value; else name_value = value; }
        }
        public override string ToString() => (destroyed ? "null" : name) + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => instance_id;

        #region fake null
        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool ax = Alive(x), ay = Alive(y);
            if (!ax || !ay) return ax == ay;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => Alive(exists);
        #endregion

        #region destroy
        /// <summary>Destroys at the end of this frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!Alive(obj)) return;
            Life.Queue_Destroy(obj, t);
        }
        /// <summary>
        /// allowDestroyingAssets is ignored and assets are destroyed like any other object, whereas
        /// Unity refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (!Alive(obj)) return;
            Life.Destroy_Now(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.go;
            if (go == null || go.destroyed) return;
            // A child object or its component moves its whole hierarchy root here, whereas Unity
            // only keeps root GameObjects (or components on them) and gives a warning for anything
            // else.
            Scenes.Keep(go.tf.root.gameObject);
        }
        #endregion

        #region find
        static IEnumerable<T> Live_Components<T>(bool include_inactive)
        {
            foreach (var go in Scenes.All_Objects())
            {
                if (!include_inactive && !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is T t && !c.destroyed && (include_inactive || !(c is Behaviour b) || b.enabled)) yield return t;
            }
        }
        static List<T> Find_All<T>(bool include_inactive) where T : Object
        {
            var l = new List<T>();
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object))
                foreach (var go in Scenes.All_Objects()) if (include_inactive || go.activeInHierarchy) l.Add(go as T);
            if (typeof(T) != typeof(GameObject)) l.AddRange(Live_Components<T>(include_inactive));
            l.RemoveAll(x => x == null);
            return l;
        }
        public static T FindFirstObjectByType<T>() where T : Object { var l = Find_All<T>(false); return l.Count > 0 ? l[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object => Find_All<T>(false).ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Find_All<T>(includeInactive).ToArray();
        #endregion

        #region instantiate
        public static T Instantiate<T>(T original) where T : Object => (T)Clone_And_Activate(original, null, true, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone_And_Activate(original, parent, false, null, null);

        static Object Clone_And_Activate(Object original, Transform parent, bool world_stays, Vector3? pos, Quaternion? rot)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null) return Stand_In_Serializer.Clone(original);   // assets: a plain copy

            var copy = (GameObject)Stand_In_Serializer.Clone(src);
            copy.held = true;
            copy.name = src.name + "(Clone)";
            var t = copy.tf;
            if (parent != null) t.SetParent(parent, world_stays);
            if (pos.HasValue) t.position = pos.Value;
            if (rot.HasValue) t.rotation = rot.Value;
            GameObject.Run_Awake_Tree(copy);
            if (original is GameObject) return copy;

            // the same component of the copy: the k-th of its exact type
            int k = 0;
            foreach (var c in src.components) { if (c == original) break; if (c.GetType() == original.GetType()) k++; }
            foreach (var c in copy.components) if (c.GetType() == original.GetType() && k-- == 0) return c;
            return null;
        }
        #endregion
    }
}
