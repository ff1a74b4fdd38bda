// Stands in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and AsyncOperation.
// No scene files: loading a scene of any name makes an empty scene; a Single load destroys every root not
// kept by DontDestroyOnLoad. Loads and unloads complete at the start of the next frame.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> on_completed;
        internal Action<AsyncOperation> finish;   // the work done when the operation completes
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal void Complete()
        {
            isDone = true;
            finish?.Invoke(this);
            try { on_completed?.Invoke(this); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    // Stand-in only: the loaded scenes and their roots.
    internal static class Scenes
    {
        internal sealed class Rec { public int handle; public string name; public List<GameObject> roots = new List<GameObject>(); public bool loaded; }
        static int next_handle;
        static readonly List<Rec> loaded = new List<Rec>();
        static Rec ddol;
        static Rec active;
        static readonly List<AsyncOperation> ops = new List<AsyncOperation>();

        static Scenes() => Reset();
        internal static void Reset()
        {
            ops.Clear();
            loaded.Clear();
            ddol = new Rec { handle = ++next_handle, name = "DontDestroyOnLoad", loaded = true };
            active = New_Scene("Main");
        }
        static Rec New_Scene(string name)
        {
            var r = new Rec { handle = ++next_handle, name = name, loaded = true };
            loaded.Add(r);
            return r;
        }
        internal static Rec Find(int handle) => handle == ddol.handle ? ddol : loaded.Find(r => r.handle == handle);
        internal static List<Rec> Loaded => loaded;
        internal static int Active_Handle => active.handle;

        #region roots
        internal static void Add_Root(GameObject go, int handle)
        {
            var r = Find(handle) ?? active;
            go.scene_handle = r.handle;
            r.roots.Add(go);
        }
        internal static void Remove_Root(GameObject go, out int handle)
        {
            handle = go.scene_handle;
            Find(handle)?.roots.RemoveAll(x => ReferenceEquals(x, go));
        }
        internal static bool Is_Root(GameObject go) => Find(go.scene_handle)?.roots.Exists(x => ReferenceEquals(x, go)) ?? false;
        internal static int Handle_Of(Transform t) => t.root.go.scene_handle;
        internal static void Set_Root_Index(GameObject go, int index)
        {
            var l = Find(go.scene_handle)?.roots;
            if (l == null) return;
            l.RemoveAll(x => ReferenceEquals(x, go));
            l.Insert(Math.Clamp(index, 0, l.Count), go);
        }
        internal static void Keep(GameObject root)
        {
            if (root.held || root.scene_handle == ddol.handle) return;
            Remove_Root(root, out _);
            Add_Root(root, ddol.handle);
        }

        internal static List<GameObject> All_Roots()
        {
            var l = new List<GameObject>();
            foreach (var r in loaded) l.AddRange(r.roots);
            l.AddRange(ddol.roots);
            return l;
        }
        /// <summary>Every object of the loaded scenes, in hierarchy order (a snapshot).</summary>
        internal static List<GameObject> All_Objects()
        {
            var l = new List<GameObject>();
            foreach (var root in All_Roots())
                foreach (var t in root.tf.Subtree()) l.Add(t.go);
            return l;
        }
        #endregion

        #region loading
        internal static AsyncOperation Load(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            op.finish = _ =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var r in loaded.ToArray()) Unload_Now(r);
                    active = New_Scene(name);
                }
                else New_Scene(name);
            };
            ops.Add(op);
            return op;
        }
        static void Unload_Now(Rec r)
        {
            foreach (var go in r.roots.ToArray()) Life.Destroy_Now(go);
            r.loaded = false;
            loaded.Remove(r);
            if (active == r && loaded.Count > 0) active = loaded[0];
        }
        internal static AsyncOperation Unload(Rec r)
        {
            if (r == null || !r.loaded) { Debug.LogError("UnloadSceneAsync: the scene is not loaded"); return null; }
            if (loaded.Count <= 1) { Debug.LogWarning("Unloading the last loaded scene " + r.name + " is not supported"); return null; }
            var op = new AsyncOperation { finish = _ => { if (r.loaded && loaded.Count > 1) Unload_Now(r); } };
            ops.Add(op);
            return op;
        }
        /// <summary>Completes the operations asked for before this frame (in order).</summary>
        internal static void Run_Operations()
        {
            foreach (var op in ops.ToArray())
            {
                if (!op.allowSceneActivation) break;
                ops.Remove(op);
                op.Complete();
            }
        }
        internal static bool Set_Active(int handle)
        {
            var r = loaded.Find(x => x.handle == handle);
            if (r == null) return false;
            active = r;
            return true;
        }
        #endregion
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        readonly int handle;
        internal Scene(int handle) => this.handle = handle;
        internal int Handle => handle;
        public string name => Scenes.Find(handle)?.name;
        /// <summary>
        /// The path is just the scene name here, while in Unity it is the scene asset's path in the
        /// project.
        /// </summary>
        public string path => name;
        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public class SceneManager
    {
        public static int sceneCount => Scenes.Loaded.Count;
        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= Scenes.Loaded.Count) throw new ArgumentException("Invalid scene index " + index);
            return new Scene(Scenes.Loaded[index].handle);
        }
        public static bool SetActiveScene(Scene scene) => Scenes.Set_Active(scene.Handle);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Scenes.Load(sceneName, mode);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Scenes.Unload(Scenes.Loaded.Find(r => r.name == sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Scenes.Unload(Scenes.Find(scene.Handle));
    }
}
