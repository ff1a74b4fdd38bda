/*
 * Gives every panel a shared life cycle: Get runs Init, which acts only once, indexing named child
 * controls and rebuilding the layout before handing over to the subclass's On_Init. Get then plays
 * the optional Anim_Player clip and Audio_Player sound named after the Show or Hide state. It adds
 * the panel to UI_Module.panel_List or removes it, and on Hide deactivates it only after the clip
 * ends in real time. Panels flagged gamePause report each show or hide to GameManager by object
 * name.
 */
using Game.Anim;
using Game.Audio;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.UI.Panel
{
    public abstract class UI_Panel_Base : MonoBehaviour
    {
        [SerializeField] protected GameObject select_Default_UI;
        [SerializeField] protected bool gamePause = false;
        [SerializeField] protected bool init = false;
        public GameObject Select_Default_UI => select_Default_UI;

        /// <summary>
        /// Maps a child object's name to every indexed component on objects of that name; objects
        /// sharing a name, or one object holding both a Graphic and a Button, all land in the same
        /// list.
        /// </summary>
        protected Dictionary<string, List<UIBehaviour>> control_Dic = new Dictionary<string, List<UIBehaviour>>();

        /// <summary>
        /// 初始化面板时 能做的事情
        /// </summary>
        public abstract void On_Init();

        public void Init()
        {
            // Once init is set later calls return at once, so On_Init and its listener
            // registrations run once per instance.
            if (init) return;

            Find_Control();

            // Layout is rebuilt before On_Init so rect sizes read there match the laid-out panel.
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());

            On_Init();

            init = true;
        }

        public virtual void Open_Panel()
        {

        }

        /// <summary>
        /// The T on the control of that name, or null. Controls without a Graphic (a bare Slider)
        /// or inactive at Init are not collected, so they are looked up among the children.
        /// </summary>
        public T Get_Control<T>(string name) where T : Component
        {
            if (control_Dic.TryGetValue(name, out var list))
            {
                foreach (var control in list)
                {
                    // TryGetComponent searches the whole object, so a Button is found through the
                    // entry its Image created; the first object in list order wins.
                    if (control.TryGetComponent(out T t)) return t;
                }
            }

            foreach (var t in GetComponentsInChildren<T>(true))
            {
                if (t.gameObject.name == name) return t;
            }

            return null;
        }

        protected void Find_Control()
        {
            Find_Control<Graphic>();
            Find_Control<ScrollRect>();
            Find_Control<Button>();
        }

        public void Get(bool show)
        {
            Get(show ? E_UI_State.Show : E_UI_State.Hide);
        }

        protected virtual void Get(E_UI_State state)
        {
            Init();

            // Convert.ToBoolean is true for any nonzero enum value, so show follows the underlying
            // numbers of E_UI_State.
            bool show = Convert.ToBoolean(state);

            float duration = 0;

            if (TryGetComponent<Anim_Player>(out var anim))
            {
                // Unscaled time lets the clip play while the game is paused; its returned length
                // becomes the delay before the panel deactivates.
                anim.Set_Anim_Mode(AnimatorUpdateMode.UnscaledTime);
                duration = anim.Play_Anim(state.ToString());
            }

            if (TryGetComponent<Audio_Player>(out var audio))
            {
                audio.Play_Audio(state.ToString());
            }

            switch (state)
            {
                case E_UI_State.Hide:
                    // A coroutine cannot start on an inactive object, so a panel that is already
                    // hidden skips the delayed deactivation.
                    if (gameObject.activeInHierarchy)
                    {
                        StartCoroutine(C_Hide(duration));
                    }

                    if (UI_Module.panel_List.Contains(this))
                    {
                        UI_Module.panel_List.Remove(this);
                    }
                    break;
                case E_UI_State.Show:

                    gameObject.SetActive(true);

                    if (!UI_Module.panel_List.Contains(this))
                    {
                        UI_Module.panel_List.Add(this);
                    }
                    break;
            }

            if (gamePause)
            {
                GameManager.Change_Game_Pause_List(show, gameObject.name);
            }
        }

        IEnumerator C_Hide(float duration)
        {
            // A real-time wait lets the hide finish even at time scale zero; selection is reset
            // before the panel goes inactive.
            yield return new WaitForSecondsRealtime(duration);

            UI_Module.Set_Event_System_Select();

            gameObject?.SetActive(false);
        }

        protected void Find_Control<T>() where T : UIBehaviour
        {
            T[] ts = GetComponentsInChildren<T>();

            for (int i = 0; i < ts.Length; i++)
            {
                string goName = ts[i].gameObject.name;

                if (control_Dic.ContainsKey(goName))
                {
                    control_Dic[goName].Add(ts[i]);
                }
                else
                {
                    control_Dic.Add(goName, new List<UIBehaviour>() { ts[i] });
                }
            }
        }
    }
}
