/*
 * Wires the win panel's buttons. One opens the rank save panel on the System layer. One hides all
 * panels and loads the "Main" scene asynchronously. The last hides all panels and raises the
 * Game_New event to restart.
 */
using Game.Transition;
using UnityEngine.UI;
namespace Game.UI.Panel
{

    public class UI_Panel_Win : UI_Panel_Base
    {
        #region 方法

        public override void On_Init()
        {
            Get_Control<Button>("Button_Save").onClick.AddListener(() => 
            { 
                UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Rank_Save, E_UI_Panel_Layer.System, null); 
            });
            
            Get_Control<Button>("Button_Main").onClick.AddListener(() => 
            { 
                UI_Module.Hide_Panel_All();
                Transition_Module.Load_Scene_Asyn("Main", false, () =>
                {
                    // The main panel is shown in the load callback, so it appears only once the
                    // scene has finished loading.
                    UI_Module.Show_Panel_Only(E_UI_Panel_Name.UI_Panel_Main, E_UI_Panel_Layer.Bot);
                });
            });

            // 重新开始事件
            Get_Control<Button>("Button_ReStart")?.onClick.AddListener(() => { UI_Module.Hide_Panel_All();
                                                                                // Restart is handled by whatever listens to
                                                                                // Game_New; this panel only raises the event.
                                                                                Event_Module.Cal(E_Event_Name.Game_New.ToString()); });
        }
        #endregion
    }
}
