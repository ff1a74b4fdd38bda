/*
 * Declares the event names for showing and hiding UI panels and for fade transitions; only the
 * fade enum carries the Event_Enum attribute.
 */
namespace Game
{
    using UnityEngine;
    using Game.Audio;
    using Game.Event;
    using Game.Item;
    using Game.UI;
    using Game.Transition;
    using Game.Spawn;
    namespace UI{
        public enum E_Event_Name_UI{
            UI_Show_Panel, UI_Hide_Panel, UI_Hide_All_Panel
        }
    }
    namespace Transition{
        [Event_Enum] public enum E_Event_Name_UI_Fade{
            UI_Fade,
            UI_Fade_Done,
            UI_Fade_YooYoo,
            UI_Fade_Set_Duration,
            UI_Fade_Set_Time_Scale_Disable
        }
    }

}
