/*
 * On Awake it creates the Save_Module instance, whose constructor subscribes Save_All to Game_End.
 * It also adds its own handlers, and its Game_End handler calls Save_Module.Save_All.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.Save
{
    /// <summary>
    /// 保存 - 世界
    /// </summary>
    public class Save_Mgr : Singleton_Mono<Save_Mgr>
    {
        protected override void On_Awake()
        {
            // The discard just forces the static instance to be created.
            _ = Singleton_Static<Save_Module>.Instance;

            Event_Module.Add(E_Event_Name.Save_Data_Write.ToString(), On_File_Save);
            Event_Module.Add(E_Event_Name.Game_End.ToString(), On_Game_End);
        }

        void On_File_Save()
        {
          
        }
        void On_Game_End()
        {
            Save_Module.Save_All();
        }
    }
}
