/*
 * Runs the pause menu. Opening it hides the confirm dialog, stores the time scale and sets time to
 * 0. Restart and main menu both go through the "Confirm_action" event, which shows tip_panel with
 * a label and binds the given action to its OK button. Only when OK is pressed does time return to
 * 1, Close_end take is_End, and the skill-use dictionary get cleared before a new game starts or
 * the Main scene loads. Closing restores the stored scale, settings opens on the Top layer, and
 * quit calls GameManager.Game_Cls.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Game.UI.Panel
{
    public class UI_Panel_Pause : UI_Panel_Base
    {
        #region 数据
        /// <summary>
        /// Time scale read in Open_Panel. If it was already 0 there, Btn_Close leaves time stopped.
        /// </summary>
        public float Cur_time_scale;
        public GameObject tip_panel;
        #endregion
        public override void On_Init()
        {
            Get_Control<Button>("Btn_ReStart")?.onClick.AddListener(() =>
            {
                Event_Module.Cal("Confirm_action", new UnityAction(() =>
                {
                    Time.timeScale = 1;
                    Singleton_Mono<Spawn.Wave_Mgr>.Singleton.Close_end = Singleton_Mono<Spawn.Wave_Mgr>.Singleton.is_End;
                    Event_Module.Cal("return_action");
                    Singleton_Mono<Skill.Skill_Mgr>.Singleton.dic_Skill_Use.Clear();
                    Event_Module.Cal(E_Event_Name.Game_New.ToString());
                }), "重新开始");
            });

            Get_Control<Button>("Btn_Setting")?.onClick.AddListener(() =>
            {
                UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Setting, E_UI_Panel_Layer.Top);
            });

            Get_Control<Button>("Btn_Close")?.onClick.AddListener(() =>
            {
                UI_Module.Hide_Panel(gameObject);
                if (Cur_time_scale == 0)
                    return;
                Time.timeScale = Cur_time_scale;
            });

            Get_Control<Button>("Btn_Main")?.onClick.AddListener(() =>
            {
                Event_Module.Cal("Confirm_action", new UnityAction(() =>
                {
                    Time.timeScale = 1;
                    Singleton_Mono<Spawn.Wave_Mgr>.Singleton.Close_end = Singleton_Mono<Spawn.Wave_Mgr>.Singleton.is_End;

                    Transition.Transition_Module.Load_Scene_Asyn(Transition.E_Scene_Name.Main, false, () =>
                    {
                        // Runs once the scene load finishes, so the dialog closes and skill uses
                        // are cleared only after the transition.
                        Event_Module.Cal("return_action");
                        UI_Module.Show_Panel_Only(E_UI_Panel_Name.UI_Panel_Main, E_UI_Panel_Layer.Bot);
                        Singleton_Mono<Skill.Skill_Mgr>.Singleton.dic_Skill_Use.Clear();
                        Debug.Log("delegate");
                    });
                }), "返回菜单");
            });

            Get_Control<Button>("Btn_Quit")?.onClick.AddListener(() =>
            {
                GameManager.Game_Cls();
            });

            #region 确认框
            // tip_panel is the confirm dialog: "Confirm_action" shows it with the label, its Btn_OK
            // runs the action, Btn_Cancel and "return_action" close it.
            Event_Module.Del<UnityAction, string>("Confirm_action", Show_Tip);
            // Removing each handler before adding it keeps one subscription even if On_Init runs
            // again.
            Event_Module.Add<UnityAction, string>("Confirm_action", Show_Tip);
            Event_Module.Del("return_action", Hide_Tip);
            Event_Module.Add("return_action", Hide_Tip);
            Get_Control<Button>("Btn_Cancel")?.onClick.AddListener(Hide_Tip);
            #endregion
        }

        void Show_Tip(UnityAction action, string label)
        {
            tip_panel.SetActive(true);
            Get_Control<TMP_Text>("Tip_Text").text = label;
            Button ok = Get_Control<Button>("Btn_OK");
            // Clearing first means OK runs only the action from the latest Confirm_action, not
            // earlier ones.
            ok.onClick.RemoveAllListeners();
            ok.onClick.AddListener(action);
        }

        void Hide_Tip()
        {
            tip_panel.SetActive(false);
        }
        public override void Open_Panel()
        {
            base.Open_Panel();
            // Each open starts with the dialog hidden, even if it was left showing.
            tip_panel.SetActive(false);
            Cur_time_scale = Time.timeScale;
            Time.timeScale = 0;
        }
    }
}
