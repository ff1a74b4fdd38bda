using System.Collections.Generic;
using Game.UI.Panel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// Shows and hides the panels by name. A panel is made once from Prefabs/UI/Panel/<name>
    /// under the root of its layer and kept; panel_List holds the shown ones, the last shown at
    /// the end.
    /// </summary>
    public static class UI_Module
    {
        #region 数据
        const string path_UI_Panel = "Prefabs/UI/Panel/";
        public const string path_UI_GamePlay = "Prefabs/UI/GamePlay/";

        /// <summary>
        /// Shown panels, kept by UI_Panel_Base.Get.
        /// </summary>
        public static List<UI_Panel_Base> panel_List = new List<UI_Panel_Base>();

        static readonly Dictionary<string, UI_Panel_Base> panel_Dic = new Dictionary<string, UI_Panel_Base>();
        #endregion

        #region 显示
        /// <summary>
        /// Get(true) then Open_Panel; the panel moves to the end of panel_List and takes the
        /// selection. onShow runs last.
        /// </summary>
        public static UI_Panel_Base Show_Panel(E_UI_Panel_Name name, E_UI_Panel_Layer layer, UnityAction onShow = null)
        {
            UI_Panel_Base panel = Get_Or_Create(name.ToString(), layer);
            if (panel == null) return null;

            panel_List.Remove(panel);
            // Active before Get, so Init collects the named children and Awake has run on them.
            panel.gameObject.SetActive(true);
            panel.Get(true);
            panel.Open_Panel();
            Set_Event_System_Select();

            onShow?.Invoke();
            return panel;
        }

        public static UI_Panel_Base Show_Panel_Only(E_UI_Panel_Name name, E_UI_Panel_Layer layer, UnityAction onShow = null)
        {
            Hide_Panel_All();
            return Show_Panel(name, layer, onShow);
        }

        /// <summary>
        /// The panel of that name if it was made, else null.
        /// </summary>
        public static UI_Panel_Base Get_Panel(string name)
        {
            return panel_Dic.TryGetValue(name, out var panel) && panel != null ? panel : null;
        }

        /// <summary>
        /// The info popup, written to the log (the host draws no popups, so duration is unused).
        /// </summary>
        public static void Show_Info(UI_Info_Data data, float duration)
        {
            Debug.Log("[Info] " + data.title + ": " + data.info?.Trim().Replace("\n", " / "));
        }
        #endregion

        #region 隐藏
        public static void Hide_Panel(UI_Panel_Base panel)
        {
            if (panel != null) panel.Get(false);
        }

        public static void Hide_Panel(GameObject go)
        {
            if (go != null) Hide_Panel(go.GetComponent<UI_Panel_Base>());
        }

        public static void Hide_Panel_All()
        {
            foreach (var panel in Shown()) Hide_Panel(panel);
        }

        public static void Hide_Panel_Other(GameObject go)
        {
            foreach (var panel in Shown())
            {
                if (panel.gameObject != go) Hide_Panel(panel);
            }
        }

        /// <summary>
        /// Closes the panel on top of the others as its close button does (time, waves and input
        /// come back), else hides it; the base screen (the only one left) stays.
        /// </summary>
        public static void Hide_Panel_Cur()
        {
            var shown = Shown();
            if (shown.Count < 2) return;
            var top = shown[shown.Count - 1];
            var close = top.Get_Control<Button>("Btn_Close");
            if (close) close.onClick.Invoke();
            else Hide_Panel(top);
        }

        /// <summary>
        /// The top shown panel's default control takes the selection (none when it has none).
        /// </summary>
        public static void Set_Event_System_Select()
        {
            if (EventSystem.current == null) return;
            var shown = Shown();
            EventSystem.current.SetSelectedGameObject(shown.Count > 0 ? shown[shown.Count - 1].Select_Default_UI : null);
        }
        #endregion

        #region 内部
        /// <summary>
        /// A copy of panel_List without destroyed panels.
        /// </summary>
        static List<UI_Panel_Base> Shown()
        {
            panel_List.RemoveAll(p => p == null);
            return new List<UI_Panel_Base>(panel_List);
        }

        static UI_Panel_Base Get_Or_Create(string name, E_UI_Panel_Layer layer)
        {
            Transform root = Singleton_Mono<UI_Mgr>.Singleton?.Get_Layer(layer);

            if (!panel_Dic.TryGetValue(name, out var panel) || panel == null)
            {
                panel = Create(name, root);
                if (panel == null) return null;
                panel_Dic[name] = panel;
            }

            if (root != null && panel.transform.parent != root) panel.transform.SetParent(root, false);
            return panel;
        }

        static UI_Panel_Base Create(string name, Transform root)
        {
            var prefab = Res_Module.Load<GameObject>(path_UI_Panel + name, true);
            if (prefab == null) return null;

            GameObject go = root != null ? Object.Instantiate(prefab, root) : Object.Instantiate(prefab);
            // The name without "(Clone)": Get_Panel and the pause list go by it.
            go.name = name;
            go.SetActive(true);
            return go.GetComponent<UI_Panel_Base>();
        }
        #endregion
    }
}
