/*
 * Tests the panel framework and a skill slot with a UI_Mgr that the constructor builds, or borrows
 * when another test left one, and whose panels it hides first. Place puts a counting test panel
 * straight into UI_Module's private panel_Dic, so Show_Panel treats it as already made and only
 * opens and reparents it. Dispose hides every panel, restores the time scale and destroys every
 * made object and the root. The slot test swaps Item_Mgr's private item list for a single brain
 * entry and restores the old list in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Game.UI;
using Game.UI.Panel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>A panel built in code that counts its On_Init and Open_Panel calls.</summary>
    public class Test_UI_Panel : UI_Panel_Base
    {
        /// <summary>
        /// Counts how often the framework called each hook on this panel.
        /// </summary>
        public int inits, opens;
        public override void On_Init() => inits++;
        public override void Open_Panel() => opens++;
    }

    /// <summary>The panel framework (UI_Module, UI_Mgr layers) and a Dave skill slot.</summary>
    [Collection("Engine")]
    public class UI_Tests : IDisposable
    {
        readonly GameObject root;
        /// <summary>
        /// Shown panels are reparented under the layer roots, so destroying root alone would not
        /// reach them.
        /// </summary>
        readonly List<GameObject> made = new List<GameObject>();

        public UI_Tests()
        {
            // A UI_Mgr with its layer roots, or the one left by another test.
            root = new GameObject("UI_Test_Root");
            if (Singleton_Mono<UI_Mgr>.Singleton == null)
            {
                foreach (E_UI_Panel_Layer layer in Enum.GetValues(typeof(E_UI_Panel_Layer))) Child(root, layer.ToString());
                root.AddComponent<UI_Mgr>().Init();
            }
            else root.transform.SetParent(Singleton_Mono<UI_Mgr>.Singleton.transform, false);
            UI_Module.Hide_Panel_All();
            // Two frames let the hiding take effect before the test starts.
            Stand_In.Run_Frames(2);
        }

        public void Dispose()
        {
            UI_Module.Hide_Panel_All();
            Stand_In.Run_Frames(2);
            // Puts the time scale back to 1 so later tests run at normal speed.
            Time.timeScale = 1;
            // Shown panels move under the layer roots, so they are destroyed one by one.
            foreach (var go in made) UnityEngine.Object.DestroyImmediate(go);
            UnityEngine.Object.DestroyImmediate(root);
        }

        /// <summary>A test panel made once already, as UI_Module keeps it, for the panel it stands for.</summary>
        T Place<T>(E_UI_Panel_Name name) where T : UI_Panel_Base
        {
            // A RectTransform makes it a UI object like a real panel.
            var go = new GameObject(name.ToString(), typeof(RectTransform));
            go.transform.SetParent(root.transform, false);
            made.Add(go);
            // Reads UI_Module's private static panel dictionary, keyed by panel name.
            var panels = (Dictionary<string, UI_Panel_Base>)typeof(UI_Module).GetField("panel_Dic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The assignment yields the new component, which is cast back to T.
            return (T)(panels[name.ToString()] = go.AddComponent<T>());
        }

        static GameObject Child(GameObject parent, string name, params Type[] types)
        {
            var go = new GameObject(name, types);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        [Fact]
        public void Show_Panel_inits_once_opens_each_time_under_its_layer()
        {
            var panel = Place<Test_UI_Panel>(E_UI_Panel_Name.UI_Panel_State);

            Assert.Same(panel, UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_State, E_UI_Panel_Layer.Top));
            UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_State, E_UI_Panel_Layer.Top, null);

            Assert.True(panel.gameObject.activeSelf);
            // The panel counts as already made, so both shows open it and neither runs On_Init
            // again.
            Assert.Equal(1, panel.inits);
            Assert.Equal(2, panel.opens);
            // Showing twice lists the panel once.
            Assert.Single(UI_Module.panel_List, panel);
            Assert.Equal("Top", panel.transform.parent.name);
            Assert.Same(panel, UI_Module.Get_Panel("UI_Panel_State"));
        }

        [Fact]
        public void Only_Other_and_Cur_hide_the_right_panels()
        {
            var a = Place<Test_UI_Panel>(E_UI_Panel_Name.UI_Panel_State);
            var b = Place<Test_UI_Panel>(E_UI_Panel_Name.UI_Panel_Rank);
            var c = Place<Test_UI_Panel>(E_UI_Panel_Name.UI_Panel_Rank_Save);

            UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_State, E_UI_Panel_Layer.Bot);
            UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Rank, E_UI_Panel_Layer.Mid);
            UI_Module.Show_Panel_Only(E_UI_Panel_Name.UI_Panel_Rank_Save, E_UI_Panel_Layer.Top);
            // Show_Panel_Only hides the two panels shown before, whatever their layers.
            Assert.Equal(new UI_Panel_Base[] { c }, UI_Module.panel_List);

            UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_State, E_UI_Panel_Layer.Bot);
            UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Rank, E_UI_Panel_Layer.Mid);
            UI_Module.Hide_Panel_Other(b.gameObject);
            // Hide_Panel_Other keeps only the panel whose object is passed.
            Assert.Equal(new UI_Panel_Base[] { b }, UI_Module.panel_List);

            // The last shown goes first; the base screen stays.
            UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_State, E_UI_Panel_Layer.Bot);
            UI_Module.Hide_Panel_Cur();
            Assert.Equal(new UI_Panel_Base[] { b }, UI_Module.panel_List);
            // A second Hide_Panel_Cur leaves b in place.
            UI_Module.Hide_Panel_Cur();
            Assert.Equal(new UI_Panel_Base[] { b }, UI_Module.panel_List);
        }

        [Fact]
        public void Dave_skill_slot_buys_with_brains_once_and_reports_when_it_cannot_pay()
        {
            // An Item_Mgr holding 5 brains, unless another test left one.
            Item.Item_Mgr mgr = Singleton_Mono<Item.Item_Mgr>.Singleton;
            // own marks a manager made here, which the finally block must unhook and destroy.
            bool own = mgr == null;
            if (own) { mgr = Child(root, "Item_Mgr").AddComponent<Item.Item_Mgr>(); mgr.Init(); }
            var list = typeof(Item.Item_Mgr).GetField("list_Item_Data", BindingFlags.NonPublic | BindingFlags.Instance);
            var saved = list.GetValue(mgr);
            // The brain entry's cost is the brain count the slot pays from.
            var brain = new Item.Item_Data_Base { name = "脑子", cost = 5 };
            list.SetValue(mgr, new List<Item.Item_Data_Base> { brain });
            try
            {
                var skill = new Item.Item_Data_Base { name = "技能_A", cost = 3, count_Max = 1 };
                // The test counts a purchase by raising count from onGet, which reaches count_Max
                // 1 after one buy.
                skill.onGet += () => skill.count++;
                int bought = 0, cant = 0;
                var slot = Make_Slot(skill);
                slot.onBuy += () => bought++;
                slot.onGetCant += () => cant++;

                slot.Button_Click.onClick.Invoke();
                slot.Button_Click.onClick.Invoke();
                Assert.Equal((2f, 1, 1, false), (brain.cost, skill.count, bought, slot.Button_Click.interactable));

                var dear = Make_Slot(new Item.Item_Data_Base { name = "技能_B", cost = 3, count_Max = 1 });
                dear.onGetCant += () => cant++;
                dear.Button_Click.onClick.Invoke();
                // The second slot costs 3 with 2 brains left: nothing is paid and onGetCant fires
                // once.
                Assert.Equal((2f, 1), (brain.cost, cant));
            }
            finally
            {
                list.SetValue(mgr, saved);
                if (own)
                {
                    // A delegate for the same method on the same object equals the one already
                    // added, so removing it from both event names stops later events from reaching
                    // the destroyed manager.
                    var h = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), mgr, "On_Game_Start");
                    Event_Module.Del(E_Event_Name.Game_Start.ToString(), h);
                    Event_Module.Del("Init_Item", h);
                    UnityEngine.Object.DestroyImmediate(mgr.gameObject);
                }
            }
        }

        Item.Item_UI_Slot Make_Slot(Item.Item_Data_Base data)
        {
            // Wired while inactive, so its Awake binds the button as a prefab copy's would.
            var go = Child(root, "Slot");
            go.SetActive(false);
            var slot = go.AddComponent<Item.Item_UI_Slot>();
            slot.Button_Click = Child(go, "Button_Click", typeof(Image), typeof(Button)).GetComponent<Button>();
            go.SetActive(true);
            slot.Init(data, Item.Slot_Type.Dave_skill);
            return slot;
        }
    }
}
