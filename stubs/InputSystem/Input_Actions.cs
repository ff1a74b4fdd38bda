// Stand-in for the Unity Input System package: bindings, actions, action maps and assets (built in
// code or from .inputactions JSON). Enabled actions read the devices through their bindings at
// Frame_Begin and fire performed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    public struct InputBinding
    {
        public string name { get; set; }
        public string path { get; set; }
        public string overridePath { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }
        public Guid id { get; set; }
        public string effectivePath => overridePath ?? path;
    }

    public interface IInputActionCollection2 : IEnumerable<InputAction>
    {
        IEnumerable<InputBinding> bindings { get; }
        InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false);
    }

    public sealed class InputAction
    {
        #region Setup
        public string name { get; }
        public InputActionType type { get; }
        public string expectedControlType { get; set; }
        public Guid id { get; internal set; }
        public InputActionMap actionMap { get; internal set; }
        internal readonly List<InputBinding> binding_List = new List<InputBinding>();

        public InputAction(string name = null, InputActionType type = default, string expectedControlType = null)
        {
            this.name = name; this.type = type; this.expectedControlType = expectedControlType;
            // Ids here are an MD5 of the name, so the same action gets the same id on every run;
            // in the package, an action built in code gets a new random Guid.
            id = Input_Ids.Make("action/" + name);
        }

        public ReadOnlyArray<InputBinding> bindings => binding_List.ToArray();

        /// <summary>The controls the bindings resolve to (composite parts included), in binding order.</summary>
        public ReadOnlyArray<InputControl> controls
            => binding_List.Where(b => !b.isComposite).Select(b => InputSystem.FindControl(b.effectivePath))
                .Where(c => c != null).Distinct().ToArray();

        internal void Add_Binding(InputBinding b)
        {
            if (b.id == Guid.Empty) b.id = Input_Ids.Make(name + "/" + binding_List.Count + "/" + b.path);
            binding_List.Add(b);
        }

        #endregion

        #region State
        internal static readonly List<InputAction> enabled_List = new List<InputAction>();
        object value;
        bool actuated;

        public bool enabled { get; private set; }

        /// <summary>
        /// Only performed is raised in this stub; the package also has started and canceled, which
        /// nothing here fires.
        /// </summary>
        public event Action<CallbackContext> performed;

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            enabled_List.Add(this);
            value = Zero;
            actuated = false;
            // Buttons do not fire for a key already held when enabled; value actions do (initial state check).
            if (type != InputActionType.Value)
            {
                value = Compute(out float m);
                actuated = m >= Press_Point;
            }
        }

        public void Disable()
        {
            if (!enabled) return;
            enabled = false;
            enabled_List.Remove(this);
            value = Zero;
            actuated = false;
        }

        /// <summary>
        /// A type that does not match the stored value gives default here, unlike the package,
        /// which throws InvalidOperationException.
        /// </summary>
        public TValue ReadValue<TValue>() where TValue : struct => value is TValue v ? v : default;

        bool Is_Vector => expectedControlType == "Vector2" || binding_List.Exists(b => b.isComposite && Composite_Kind(b.path) == "2dvector");
        object Zero => Is_Vector ? (object)Vector2.zero : 0f;
        float Press_Point => type == InputActionType.Button ? 0.5f : 1e-6f;
        static float Magnitude(object v) => v is Vector2 v2 ? v2.magnitude : v is float f ? Math.Abs(f) : 0;

        static string Composite_Kind(string path)
        {
            string k = (path ?? "").Split('(')[0].Trim().ToLowerInvariant();
            return k == "dpad" ? "2dvector" : k == "axis" ? "1daxis" : k;
        }

        /// <summary>Value from the bindings: the strongest binding or composite wins.</summary>
        object Compute(out float magnitude)
        {
            object best = Zero;
            magnitude = 0;
            for (int i = 0; i < binding_List.Count; i++)
            {
                var b = binding_List[i];
                if (b.isPartOfComposite) continue;
                object v;
                if (b.isComposite)
                {
                    var parts = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
                    for (int j = i + 1; j < binding_List.Count && binding_List[j].isPartOfComposite; j++)
                    {
                        var pc = InputSystem.FindControl(binding_List[j].effectivePath);
                        float m = pc?.Magnitude ?? 0;
                        string part = binding_List[j].name ?? "";
                        parts[part] = Math.Max(parts.TryGetValue(part, out var o) ? o : 0, m);
                    }
                    float P(string n) => parts.TryGetValue(n, out var f) ? f : 0;
                    string kind = Composite_Kind(b.path);
                    if (kind == "2dvector")
                    {
                        var v2 = new Vector2(P("right") - P("left"), P("up") - P("down"));
                        if (!b.path.Contains("mode=1") && !b.path.Contains("mode=2") && v2.magnitude > 0) v2 = v2.normalized;
                        v = v2;
                    }
                    else if (kind == "1daxis") v = P("positive") - P("negative");
                    else v = parts.Count == 0 ? 0f : parts.Values.Min();
                }
                else
                {
                    var c = InputSystem.FindControl(b.effectivePath);
                    if (c == null || c is InputDevice) continue;
                    v = c.ReadValueAsObject();
                }
                float mag = Magnitude(v);
                if (mag > magnitude) { magnitude = mag; best = v; }
            }
            if (Is_Vector && best is float) best = Vector2.zero;
            return best;
        }

        /// <summary>One frame: read the bindings and fire performed.</summary>
        internal void Step()
        {
            var v = Compute(out float mag);
            bool act = mag >= Press_Point, was = actuated, changed = !Equals(v, value);
            value = v;
            actuated = act;
            // A button performs when it goes down, a value each time it changes while actuated.
            if (act && (type == InputActionType.Button ? !was : changed)) Fire();
        }

        void Fire()
        {
            if (performed == null) return;
            var ctx = new CallbackContext(this);
            foreach (Action<CallbackContext> h in performed.GetInvocationList())
            {
                try { h(ctx); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Reset_All()
        {
            foreach (var a in enabled_List.ToArray()) { a.performed = null; a.Disable(); }
        }

        internal static void Update_All()
        {
            foreach (var a in enabled_List.ToArray()) if (a.enabled) a.Step();
        }
        #endregion

        public override string ToString() => actionMap != null ? actionMap.name + "/" + name : name;

        public struct CallbackContext
        {
            public InputAction action { get; }
            internal CallbackContext(InputAction action) { this.action = action; }
        }
    }

    internal static class Input_Ids
    {
        /// <summary>A stable id from a text, so overrides saved as JSON match after a restart.</summary>
        internal static Guid Make(string text)
        {
            using var md5 = System.Security.Cryptography.MD5.Create();
            return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text ?? "")));
        }

        internal static Guid Parse(string s) => Guid.TryParse(s, out var g) ? g : Guid.Empty;
    }

    public sealed class InputActionMap
    {
        internal readonly List<InputAction> action_List = new List<InputAction>();
        public string name { get; }
        public Guid id { get; internal set; }

        public InputActionMap(string name = null) { this.name = name; id = Input_Ids.Make("map/" + name); }

        public IEnumerable<InputBinding> bindings => action_List.SelectMany(a => a.binding_List);

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            string n = actionNameOrId ?? "";
            int slash = n.IndexOf('/');
            if (slash >= 0 && string.Equals(n.Substring(0, slash), name, StringComparison.OrdinalIgnoreCase)) n = n.Substring(slash + 1);
            var a = action_List.FirstOrDefault(x => string.Equals(x.name, n, StringComparison.OrdinalIgnoreCase) || x.id.ToString() == n.Trim('{', '}'));
            if (a == null && throwIfNotFound) throw new ArgumentException($"No action '{actionNameOrId}' in map '{name}'", nameof(actionNameOrId));
            return a;
        }

        public void Enable() { foreach (var a in action_List) a.Enable(); }
        public void Disable() { foreach (var a in action_List) a.Disable(); }
    }

    public class InputActionAsset : ScriptableObject, IInputActionCollection2
    {
        internal readonly List<InputActionMap> map_List = new List<InputActionMap>();
        public IEnumerable<InputBinding> bindings => map_List.SelectMany(m => m.bindings);

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            var m = map_List.FirstOrDefault(x => string.Equals(x.name, nameOrId, StringComparison.OrdinalIgnoreCase) || x.id.ToString() == nameOrId?.Trim('{', '}'));
            if (m == null && throwIfNotFound) throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{name}'", nameof(nameOrId));
            return m;
        }

        /// <summary>"Map/Action", an action name (first map that has it) or an id.</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            InputAction a = null;
            int slash = actionNameOrId?.IndexOf('/') ?? -1;
            if (slash > 0) a = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            else foreach (var m in map_List) if ((a = m.FindAction(actionNameOrId)) != null) break;
            if (a == null && throwIfNotFound) throw new ArgumentException($"No action '{actionNameOrId}' in '{name}'", nameof(actionNameOrId));
            return a;
        }

        public void Disable() { foreach (var m in map_List) m.Disable(); }
        public IEnumerator<InputAction> GetEnumerator() => map_List.SelectMany(m => m.action_List).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        #region JSON
        public static InputActionAsset FromJson(string json)
        {
            var asset = ScriptableObject.CreateInstance<InputActionAsset>();
            asset.LoadFromJson(json);
            return asset;
        }

        /// <summary>Reads the .inputactions format: name, maps[{name, id, actions[{name, type, id,
        /// expectedControlType}], bindings[{name, id, path, action, isComposite, isPartOfComposite}]}].</summary>
        public void LoadFromJson(string json)
        {
            // Only names, ids, types, paths and composite flags are read, and interactions,
            // processors, groups and control schemes are ignored, unlike in the package. Maps are
            // appended to any already loaded instead of replacing the asset's contents.
            var root = JObject.Parse(json);
            name = (string)root["name"] ?? name;
            foreach (var mj in root["maps"] ?? new JArray())
            {
                var map = new InputActionMap((string)mj["name"]);
                if (Input_Ids.Parse((string)mj["id"]) is var mid && mid != Guid.Empty) map.id = mid;
                foreach (var aj in mj["actions"] ?? new JArray())
                {
                    Enum.TryParse((string)aj["type"] ?? "Value", out InputActionType type);
                    var a = new InputAction((string)aj["name"], type, (string)aj["expectedControlType"]) { actionMap = map };
                    if (Input_Ids.Parse((string)aj["id"]) is var aid && aid != Guid.Empty) a.id = aid;
                    map.action_List.Add(a);
                }
                foreach (var bj in mj["bindings"] ?? new JArray())
                {
                    string S(string k) { var s = (string)bj[k]; return string.IsNullOrEmpty(s) ? null : s; }
                    var a = map.FindAction(S("action"));
                    if (a == null) continue;
                    a.Add_Binding(new InputBinding
                    {
                        path = S("path"), name = S("name"),
                        isComposite = (bool?)bj["isComposite"] ?? false,
                        isPartOfComposite = (bool?)bj["isPartOfComposite"] ?? false,
                        id = Input_Ids.Parse(S("id")),
                    });
                }
                map_List.Add(map);
            }
        }
        #endregion
    }
}
