/*
 * Shows the end-of-run result panel. Opening it fills in the run's time and kill total, stores the
 * current time scale and freezes time at 0. Its three buttons open the rank-save panel, restart
 * through the Game_New event, or load the Main scene and then show the main panel. The restart and
 * main-menu buttons first copy Wave_Mgr.is_End into Close_end and restore the stored time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace Game.UI.Panel
{
    public class UI_Panel_Over : UI_Panel_Base
    {
        #region UI组件
        [SerializeField] private UI_Text text_Game_Score;
        [SerializeField] private UI_Text text_Game_Time;
        #endregion

        #region 数据

        /// <summary>
        /// Time scale read in Open_Panel just before it is set to 0; the restart and main-menu
        /// buttons put it back.
        /// </summary>
        public float cur_time_scale;

        #endregion

        public override void On_Init()
        {
            Get_Control<Button>("Btn_Save_Rank")?.onClick.AddListener(() =>
            {
                UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Rank_Save, E_UI_Panel_Layer.System);
            });
            Get_Control<Button>("Btn_ReStart")?.onClick.AddListener(() =>
            {
                Singleton_Mono<Spawn.Wave_Mgr>.Singleton.Close_end = Singleton_Mono<Spawn.Wave_Mgr>.Singleton.is_End;
                Time.timeScale = cur_time_scale;
                Event_Module.Cal(E_Event_Name.Game_New.ToString());
            });
            Get_Control<Button>("Btn_Main")?.onClick.AddListener(() =>
            {
                Singleton_Mono<Spawn.Wave_Mgr>.Singleton.Close_end = Singleton_Mono<Spawn.Wave_Mgr>.Singleton.is_End;
                Time.timeScale = cur_time_scale;
                Transition.Transition_Module.Load_Scene_Asyn("Main",false, () =>
                {
                    UI_Module.Show_Panel_Only(E_UI_Panel_Name.UI_Panel_Main, E_UI_Panel_Layer.Bot);
                });
            });
        }

        public override void Open_Panel()
        {
            base.Open_Panel();
            // Time and score of the run that just ended, set on every open.
            text_Game_Time.Set_Text(Singleton_Mono<GameManager>.Singleton.game_time_count.ToString("0.00") + "S");
            // Sum_Kill_Count is what this panel shows as the score.
            text_Game_Score.Set_Text(Singleton_Mono<Spawn.Wave_Mgr>.Singleton.Sum_Kill_Count);
            cur_time_scale = Time.timeScale;
            Time.timeScale = 0;
        }
    }
}
