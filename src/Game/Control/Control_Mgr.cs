/*
 * Owns the single input map of the game. At wake it creates the map, restores saved binding
 * overrides, enables the Game and UI action maps, and routes UI Cancel to hiding the current
 * panel. Re_Bind_Action performs interactive rebinding and saves every override to PlayerPrefs,
 * which On_Awake reads back on the next start. Get_Bind_Action_Name and Re_Bind_Action both
 * convert a caller's index into a binding index through Get_Binding_Index. Input exists only after
 * On_Awake, so the other members rely on it having run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;

using Game.UI;
namespace Game.Control
{
    public class Control_Mgr : Singleton_Mono<Control_Mgr>
    {
        #region 属性
        [SerializeField] private InputDevice device_Cur;
        public Game_Input_Map Input { get; protected set; }  
        public Joystick Joystick        { get; protected set; }

        public void Set_JoyStick(Joystick joystick) 
        { 
            Joystick = joystick; 
        }
        #endregion

        #region 方法
        protected override void On_Awake()
        {
            Input = new Game_Input_Map();
            // The overrides Re_Bind_Action saved under "ActionMap" are put back at start.
            Input.LoadBindingOverridesFromJson(PlayerPrefs.GetString("ActionMap"));

            Input_Enable();
            Input.UI.Cancel.performed += a =>
                                         { UI.UI_Module.Hide_Panel_Cur(); };
        }
        
        public void Input_Enable()
        {
            Input.Game.Enable();
            Input.UI.Enable();
        }

        public void Input_Disable()
        {
            Input.Game.Disable();
            Input.UI.Disable();
        }

        public void Input_Active(bool active, E_Input_ActionMap_Name actionMapName = E_Input_ActionMap_Name.UI)
        { 
             // The enum member's name is used as the action map name, so the enum names must match
             // the map names in the asset.
             Input_Active(active, actionMapName.ToString());
        }

        public void Input_Active(bool active, string actionMapName)
        { 
            // With throwIfNotFound set to false, an unknown map name turns this into a no-op.
            if(active) Input.asset.FindActionMap(actionMapName, false)?.Enable();
            else Input.asset.FindActionMap(actionMapName, false)?.Disable();
        }

        public void Re_Bind_Action(string actionName, int index, UnityAction callback)
        {
            // Names that match no action, or an action with no bindings, are ignored, and callback
            // is not invoked.
            if (!Have_Bind_Action(actionName)) return;
            InputAction tempAction = Input.FindAction(actionName);
            int tempBindingIndex = Get_Binding_Index(tempAction, index);
            // The action stays disabled while the rebinding waits for input. It is enabled again
            // only in OnComplete.
            tempAction.Disable();

            // Mouse controls cannot be picked. After a match, the rebinding waits 0.1 s in case a
            // better control is actuated.
            tempAction.PerformInteractiveRebinding(tempBindingIndex)
                .WithControlsExcluding("Mouse")
                .OnMatchWaitForAnother(0.1f)
                .OnComplete(operation =>
                {
                    // The overrides of every action in the map are saved together under
                    // "ActionMap", the key On_Awake loads from.
                    string json = Input.SaveBindingOverridesAsJson();
                    PlayerPrefs.SetString("ActionMap", json);
                    callback?.Invoke();
                    tempAction.Enable();
                    operation.Dispose();
                })
                .Start(); 
        }
        /// <summary>
        /// 获取绑定按钮的回调名称
        /// </summary>
        /// <param name="actionName"></param>
        /// <param name="index"></param>
        public string Get_Bind_Action_Name(string actionName, int index = 0) 
        {
            // A missing action yields the literal text "null", not a null reference.
            if (!Have_Bind_Action(actionName)) return "null";
            InputAction tempAction = Input.FindAction(actionName);
            int tempBindingIndex = Get_Binding_Index(tempAction, index);
            // effectivePath includes any override, so after a rebind this shows the new control in
            // its short form.
            return InputControlPath.ToHumanReadableString(
                 tempAction.bindings[tempBindingIndex].effectivePath, InputControlPath.HumanReadableStringOptions.UseShortNames);
        }

        /// <summary>
        /// Index counts from the binding of the action's first control, or from its first
        /// non-composite binding while none of its devices is connected.
        /// </summary>
        int Get_Binding_Index(InputAction action, int index)
        {
            // Example: if the action's first control resolves to binding 2 and index is 1, the
            // result is binding 3.
            return (action.controls.Count > 0 ? action.GetBindingIndexForControl(action.controls[0]) : action.bindings.TakeWhile(b => b.isComposite).Count()) + index;
        }

        bool Have_Bind_Action(string actionName)
        {
            // If FindAction returns null, the lifted comparison null > 0 is false.
            return Input.FindAction(actionName)?.bindings.Count > 0;
        }
        #endregion
    }
}
