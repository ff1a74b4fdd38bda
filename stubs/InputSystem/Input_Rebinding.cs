// Stand-in for the Unity Input System package: binding overrides (apply, remove, save and load as
// JSON) and interactive rebinding, which completes on the next key pressed on the keyboard.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public static class InputActionRebindingExtensions
    {
        #region Overrides
        /// <summary>Index of the first binding whose effective path resolves to the control; -1 when none.</summary>
        public static int GetBindingIndexForControl(this InputAction action, InputControl control)
        {
            for (int i = 0; i < action.binding_List.Count; i++)
                if (!action.binding_List[i].isComposite && InputSystem.FindControl(action.binding_List[i].effectivePath) == control) return i;
            return -1;
        }

        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path)
        {
            var b = action.binding_List[bindingIndex];
            b.overridePath = path;
            action.binding_List[bindingIndex] = b;
        }

        public static void RemoveAllBindingOverrides(this IInputActionCollection2 actions)
        {
            foreach (var a in actions)
                for (int i = 0; i < a.binding_List.Count; i++) a.ApplyBindingOverride(i, null);
        }

        /// <summary>{"bindings":[{"action":"Map/Action","id":"...","path":"&lt;Keyboard&gt;/i"}]}</summary>
        public static string SaveBindingOverridesAsJson(this IInputActionCollection2 actions)
        {
            var list = new JArray();
            foreach (var a in actions)
                foreach (var b in a.binding_List.Where(b => b.overridePath != null))
                    list.Add(new JObject { ["action"] = a.ToString(), ["id"] = b.id.ToString(), ["path"] = b.overridePath });
            // Each saved entry holds only the action, id and path. The package's JSON also carries
            // the interactions and processors of each override.
            return new JObject { ["bindings"] = list }.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>Applies overrides saved by SaveBindingOverridesAsJson, matched by binding id.</summary>
        public static void LoadBindingOverridesFromJson(this IInputActionCollection2 actions, string json, bool removeExisting = true)
        {
            if (removeExisting) actions.RemoveAllBindingOverrides();
            if (string.IsNullOrEmpty(json)) return;
            foreach (var e in JObject.Parse(json)["bindings"] ?? new JArray())
            {
                var id = Input_Ids.Parse((string)e["id"]);
                foreach (var a in actions)
                {
                    int i = a.binding_List.FindIndex(b => b.id == id);
                    if (i >= 0) a.ApplyBindingOverride(i, (string)e["path"]);
                }
            }
        }
        #endregion

        #region Interactive rebinding
        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = -1)
        {
            if (bindingIndex < 0) bindingIndex = action.binding_List.FindIndex(b => !b.isComposite);
            return new RebindingOperation { action = action, bindingIndex = bindingIndex };
        }

        public sealed class RebindingOperation : IDisposable
        {
            internal static readonly List<RebindingOperation> active = new List<RebindingOperation>();
            readonly List<string> excluded = new List<string>();
            Action<RebindingOperation> on_Complete;
            internal InputAction action;
            internal int bindingIndex;

            public RebindingOperation WithControlsExcluding(string path) { excluded.Add(path); return this; }
            /// <summary>Here the operation completes on the frame the key goes down.</summary>
            public RebindingOperation OnMatchWaitForAnother(float seconds) => this;
            public RebindingOperation OnComplete(Action<RebindingOperation> callback) { on_Complete = callback; return this; }

            public RebindingOperation Start()
            {
                if (action.enabled) throw new InvalidOperationException($"Cannot rebind action '{action}' while it is enabled");
                if (bindingIndex < 0 || bindingIndex >= action.binding_List.Count)
                    throw new ArgumentOutOfRangeException(nameof(bindingIndex), $"Binding index {bindingIndex} out of range for '{action}'");
                if (!active.Contains(this)) active.Add(this);
                return this;
            }

            public void Dispose() => active.Remove(this);

            /// <summary>Checks the keys pressed this frame (called at Frame_Begin after the devices).</summary>
            internal static void Step()
            {
                foreach (var op in active.ToArray())
                {
                    // Only buttons that are direct children of a device are considered. The first
                    // one pressed this frame that matches no excluded path completes the operation
                    // at once. The package's rebinding also accepts other actuated controls, such
                    // as stick axes.
                    var pressed = InputSystem.devices.SelectMany(d => d.children).OfType<ButtonControl>()
                        .Where(c => c.wasPressedThisFrame);
                    var key = pressed.FirstOrDefault(c => !op.excluded.Any(x => InputControlPath.Matches(x, c)));
                    if (key == null) continue;
                    op.action.ApplyBindingOverride(op.bindingIndex, "<" + key.device.name + ">/" + key.name);
                    active.Remove(op);
                    try { op.on_Complete?.Invoke(op); } catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
        #endregion
    }

    /// <summary>Runs the input step at the start of every frame.</summary>
    internal static class Input_Update
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Stand_In.Hook(Stand_In_Phase.Frame_Begin, Step);
            Stand_In.On_Reset(Reset);
        }

        /// <summary>Releases every key, drops rebinding operations and disables actions (their handlers dropped).</summary>
        static void Reset()
        {
            foreach (var c in InputSystem.devices.SelectMany(d => d.children).OfType<ButtonControl>()) c.raw = c.cur = c.prev = false;
            Mouse.current.position.value = Vector2.zero;
            Stand_In.pointer_Over_UI = false;
            InputActionRebindingExtensions.RebindingOperation.active.Clear();
            InputAction.Reset_All();
            Mouse_Messages.Reset();
        }

        static void Step()
        {
            InputSystem.Update_Devices();
            InputActionRebindingExtensions.RebindingOperation.Step();
            InputAction.Update_All();
            Mouse_Messages.Step();
        }
    }
}
