/*
 * Wires the title screen: On_Init attaches the start, ranking, setting, achievement, store and
 * quit buttons to an event, a UI_Module panel call or GameManager.Game_Cls, and the other public
 * methods toggle guide, secondary and animation objects.
 */
using Cinemachine;
using Game.Anim;
using Game.Character;
using Game.Item;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.UI.Panel
{
    public class UI_Panel_Main : UI_Panel_Base
    {
        public GameObject sanlian_anim;

        public GameObject guide_panel;
        public GameObject anther_panel;

        public override void On_Init()
        {
            // Starting a game only raises the Game_New event; its listeners do the work.
            this.Get_Control<Button>("Btn_Start")?.onClick.AddListener(() => { 
                Event_Module.Cal(E_Event_Name.Game_New.ToString());
            });
            this.Get_Control<Button>("Btn_Rank")?.onClick.AddListener(() => {
                UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Rank, E_UI_Panel_Layer.Top);
            });
            this.Get_Control<Button>("Btn_Setting")?.onClick.AddListener(() => {
                UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Setting, E_UI_Panel_Layer.Top);
            });
            this.Get_Control<Button>("Btn_Achievement")?.onClick.AddListener(() => {
                UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Achievement, E_UI_Panel_Layer.Top);
            });
            this.Get_Control<Button>("Btn_Store_Ex")?.onClick.AddListener(() => {
                // The store opens the UI_Panel_Grow shop on the bottom layer, while the other
                // panels here open on the top layer.
                UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Grow, E_UI_Panel_Layer.Bot);
            });
            this.Get_Control<Button>("Btn_Quit")?.onClick.AddListener(() => {
                GameManager.Game_Cls();
            });
        }

        public void Sanlian_action()
        {
            // Hides the object that Sanlian_click shows.
            sanlian_anim.SetActive(false);
        }

        public void Sanlian_click()
        {
            // brain_Start_Get is only ever set to true here, so repeated clicks leave it true and
            // just show the animation again.
            if (!Singleton_Mono<Item_Mgr>.Singleton.brain_Start_Get)
            {
                Singleton_Mono<Item_Mgr>.Singleton.brain_Start_Get = true;
            }
            
            sanlian_anim.SetActive(true);
        }

        public void Open_guide_panel()
        {
            guide_panel.SetActive(true);
        }
        public void Close_guide_panel()
        {
            guide_panel.SetActive(false);
        }

        public void Open_anther_panel()
        {
            anther_panel.SetActive(true);
        }
        public void Close_anther_panel()
        {
            anther_panel.SetActive(false);
        }

        public void Open_url()
        {
            Application.OpenURL("https://space.example/creator");
        }
    }
}
