/*
 * Declares the enums for info entry kinds and sides, panel names, show and hide states, and
 * drawing layers. Panel names and states sit in the nested Panel namespace.
 */
namespace Game.UI
{
    using UnityEngine;
    using Game.Event;
    using Sirenix.OdinInspector;

    public enum E_UI_Info_Type {
        Normal = 0,
        Button,
        Select,
    }
    public enum E_UI_Info_Pos {
        Left = 0,
        Right,
    }

    namespace Panel{
        /// <summary>
        /// The members take implicit values 0 to 12, with UI_Panel_Achievement last at 12.
        /// </summary>
        public enum E_UI_Panel_Name // I_UI_Panel   use to check enter.
        {
            
            UI_Panel_Control,
            UI_Panel_Grow,
            UI_Panel_Main,
            UI_Panel_Over,
            UI_Panel_Pause,
            UI_Panel_Rank,
            UI_Panel_Rank_Save,
            UI_Panel_Reward,
            UI_Panel_Setting,
            UI_Panel_State,
            UI_Panel_Store,
            UI_Panel_Win,

            UI_Panel_Achievement
        }

        /// <summary>
        /// Because Hide is 0, default(E_UI_State) and an unset field of this type both mean Hide.
        /// </summary>
        public enum E_UI_State
        {
            Hide = 0,
            Show,

        }
    }

    /// <summary>
    /// The layers are declared in order, Bot 0 through System 3.
    /// </summary>
    public enum E_UI_Panel_Layer
    {
        Bot = 0,
        Mid,
        Top,
        System
    }


}
