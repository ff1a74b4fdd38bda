/*
 * Drives the store panel. At game start it builds a tab for each unlockable plant, and clicking a
 * locked tab spends sunlight (阳光) to unlock it. Clicking an unlocked tab opens a shop of upgrades
 * with the same tag. Show_Shop_Group and Update_Shop_Group rebuild the shop slots from the item
 * pool. Set_Shop_Active then locks slots by quality order, and once a grade's upgrades are bought
 * it offers a grade-up through Get_Up_Lv_Plant and lv_btn. The grade-up callback,
 * Updata_Info_Icon, refreshes the icons and reopens the shop. Opening the panel disables the
 * player's Game input, and the close button re-enables it.
 */
using System.Collections.Generic;
using Game.Character;
using Game.Item;
using PrimeTween;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace Game.UI.Panel
{
    /// <summary>
    ///     商店界面
    /// </summary>
    public class UI_Panel_Store : UI_Panel_Base
    {

        // Prefab
        [SerializeField] Transform              item_Group_Tab;
        /// <summary>
        /// Refilled with the same shop slots as list_Item_Data on every rebuild.
        /// </summary>
        [SerializeField] List<Item_UI_Slot>     list_Item_Group;
        /// <summary>
        /// Tag of the plant whose shop is open. It is matched against "升级_" + tag for grade-ups and
        /// used to find that plant's tab.
        /// </summary>
        public           string                 Cur_itme_Type;
        public           UI_Up_Lv               lv_btn;
        [SerializeField] GameObject             item_Shop_Panel;
        [SerializeField] Transform              item_Group_Shop;
        [SerializeField] Item_UI_Slot           item_Shop_Info_Slot;
        [SerializeField] Item_UI_Slot           item_Tab_Prefab;
        [SerializeField] Item_UI_Slot           item_Shop_Prefab;
        [SerializeField] UI_Text                item_Cost_Text;
        [SerializeField] Button                 btn_Back;
        public           TextMeshProUGUI        grand_tmp;
        /// <summary>
        /// Tab slots made by On_Game_Start_Done. Updata_Info_Icon finds a plant's tab here by tag.
        /// </summary>
        [SerializeField] List<Item_UI_Slot>     Main_Item_Groip;
        /// <summary>
        /// Shop slots that Set_Shop_Active scans for locking and for grade completion.
        /// </summary>
        [SerializeField] List<Item_UI_Slot>     list_Item_Data;

        public override void On_Init() {
            // 关闭退出事件
            Get_Control<Button>("Btn_Close")?.onClick.AddListener(() => 
                                                                  { 
                                                                      UI_Module.Hide_Panel(this); 
                                                                      // The coroutine is started by its name on Wave_Mgr,
                                                                      // so renaming that method there silently breaks this
                                                                      // call.
                                                                      Singleton_Mono<Spawn.Wave_Mgr>.Singleton.StartCoroutine("ReCover_Time");
                                                                      Singleton_Mono<Character_Mgr>.Singleton.Player.input_Player.Input.Game.Enable();});

            btn_Back?.onClick.AddListener(() => { item_Shop_Panel.gameObject.SetActive(false); });
            // 开启植物养成界面
            Get_Control<Button>("Button_Player_Grow")?.onClick.AddListener(() => { UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Grow, E_UI_Panel_Layer.Bot, null); });

            // 初始化商店
            Event_Module.Del(E_Event_Name.Game_Start_Done.ToString(),  On_Game_Start_Done);
            // Removing before adding keeps a single registration if On_Init runs more than once.
            // The same pattern is used for the cost event below.
            Event_Module.Add(E_Event_Name.Game_Start_Done.ToString(),  On_Game_Start_Done);

            // 阳光消费者变动事件
            Event_Module.Del<Item_Data_Base>(E_Event_Name.Item_Cost_Change.ToString(), On_Item_Cost_Change);
            Event_Module.Add<Item_Data_Base>(E_Event_Name.Item_Cost_Change.ToString(), On_Item_Cost_Change);
            // Fills the cost text right away with the current sunlight value instead of waiting
            // for the first change event.
            On_Item_Cost_Change(Singleton_Mono<Item_Mgr>.Singleton.Get_Item_Data(E_Item_Name.阳光));
            
            // Builds the tabs now as well as on Game_Start_Done. Each run starts a new
            // Main_Item_Groip, so earlier tabs drop out of the lookup list.
            On_Game_Start_Done();
        }

        void On_Item_Cost_Change(Item_Data_Base item) {
            // Changes to any item other than sunlight leave the cost text untouched.
            if(item.name == E_Item_Name.阳光.ToString()) {
                item_Cost_Text?.Set_Text(Singleton_Mono<Item_Mgr>.Singleton?.Item_Cost);
            }
        }

        public override void Open_Panel() {
            base.Open_Panel();
            // Player movement input stays off while the store is open. Only the close button turns
            // it back on.
            Singleton_Mono<Character_Mgr>.Singleton.Player.input_Player.Input.Game.Disable();
        }

        void On_Item_Cost_Low() {
            // Shakes the cost text by 15 units on x and y for 1 s at frequency 10. It serves as
            // the failure callback for a purchase that cannot be afforded.
            Tween.ShakeLocalPosition(item_Cost_Text.transform, new Vector3(15f, 15f, 0f), duration: 1f, frequency: 10);
        }

        /// <summary>
        ///     游戏开始 生成物品
        /// </summary>
        void On_Game_Start_Done() {
            Event_Module.Cal<string>("Set_text","shop_init");
            item_Shop_Panel.gameObject.SetActive(false);
            Main_Item_Groip = new List<Item_UI_Slot>();
            item_Group_Tab.gameObject.Get_Childrens_Component<Transform>(true, true);
            foreach(Item_Data_Base item_data in Singleton_Mono<Item_Mgr>.Singleton.Get_List_Item_Pool_Data()) {
                // Only pool items whose name contains "解锁" and whose tag contains "植物" become
                // tabs.
                if(item_data.name.Contains("解锁") && item_data.tag.Contains("植物")) {
                    Item_UI_Slot item_Instance = Instantiate(item_Tab_Prefab, item_Group_Tab);
                    item_Instance.Init(item_data, Slot_Type.Plant_skill);
                    // Cost and lock icon are shown only while the unlock item has not reached its
                    // max count.
                    item_Instance.cost_UI.gameObject.SetActive(!item_Instance.Data.Count_Is_Max);
                    item_Instance.image_Lock.gameObject.SetActive(!item_Instance.Data.Count_Is_Max);
                    // Clearing the prefab's listeners leaves the click running only Get_Plant_Tab
                    // for this slot.
                    item_Instance.Button_Click.onClick.RemoveAllListeners();
                    item_Instance.Button_Click.onClick.AddListener(() => { Get_Plant_Tab(item_Instance); });
                    Main_Item_Groip.Add(item_Instance);
                }
            }
        }

        /// <summary>
        ///     购买植物 condition
        /// </summary>
        void Get_Plant_Tab(Item_UI_Slot item_UI_Slot) {
            // A tab that is already unlocked opens its shop instead of charging again.
            if(item_UI_Slot.Data.Count_Is_Max) {
                Show_Shop_Group(item_UI_Slot);
                return;
            }

            Audio.Audio_Player player_Audio;
            item_UI_Slot.TryGetComponent(out player_Audio);
            // The cost is passed negated, so a cost of 50 adds -50 sunlight. If the purchase is
            // refused, On_Item_Cost_Low shakes the cost text.
            if(Singleton_Mono<Item_Mgr>.Singleton.Try_Add_Item_Cost(E_Item_Name.阳光.ToString(), - item_UI_Slot.Data.cost, On_Item_Cost_Low) && (! item_UI_Slot.Data.Count_Is_Max)) {
                //解锁相应工具
                player_Audio?.Play_Audio("Buy");
                // Setting count to count_Max marks the plant unlocked, so the next click takes the
                // Show_Shop_Group path.
                item_UI_Slot.Data.count = item_UI_Slot.Data.count_Max;
                item_UI_Slot.Data.onGet?.Invoke();
                item_UI_Slot.image_Lock.gameObject.SetActive(false);
            }
            else {
                player_Audio?.Play_Audio("Buy_Cant");
            }
        }

        /// <summary>
        ///     初始化商店界面
        /// </summary>
        /// <param name="item_UI_Slot"></param>
        void Show_Shop_Group(Item_UI_Slot item_UI_Slot) {
            // Stored for Get_Up_Lv_Plant and Updata_Info_Icon, which run after this method
            // returns.
            Cur_itme_Type = item_UI_Slot.Data.tag;
            // Hidden here; Set_Shop_Active may show it again through Get_Up_Lv_Plant.
            lv_btn.gameObject.SetActive(false);
            item_Shop_Panel.gameObject.SetActive(true);
            item_Group_Shop.gameObject.Get_Childrens_Component<Transform>(true, true);

            // 初始化配置
            list_Item_Data.Clear();
            list_Item_Group.Clear();
            grand_tmp.text = item_UI_Slot.Data.quality.ToString();
            // 生效
            foreach(Item_Data_Base item_data in Singleton_Mono<Item_Mgr>.Singleton.Get_List_Item_Pool_Data()){
                // Lists upgrades with the plant's tag whose quality is below plant quality + 2,
                // excluding unlock items. For a quality-1 plant that means qualities up to 2.
                if(item_data.tag == item_UI_Slot.Data.tag &&
                    item_data.quality < (item_UI_Slot.Data.quality + 2) && (!item_data.name.Contains("解锁"))) {
                    Item_UI_Slot item_Instance = Instantiate(item_Shop_Prefab, item_Group_Shop);
                    if(item_Instance) {
                        item_Instance.gameObject.SetActive(true);
                        // 避免 不是需求的物品
                        list_Item_Data.Add(item_Instance);
                        item_Instance.Init(item_data, Slot_Type.Plant_skill);
                        item_Instance.Button_Click.interactable = true;
                        // Removing first keeps exactly one On_Item_Cost_Low handler on the slot.
                        item_Instance.onGetCant -= On_Item_Cost_Low;
                        item_Instance.onGetCant += On_Item_Cost_Low;
                        item_Instance.Button_Click.onClick.RemoveAllListeners();
                        item_Instance.Button_Click.onClick.AddListener(() => {
                                                                           // On a successful buy the button is disabled and the
                                                                           // locks are recomputed. Rf_UI refreshes the slot
                                                                           // whether or not the buy succeeded.
                                                                           if(Singleton_Mono<Item_Mgr>.Singleton.Try_Buy_Item(item_Instance.Data.name)) {
                                                                               if(item_Instance.TryGetComponent(out Shop_item_Info shop_Item)) {
                                                                                   shop_Item.Is_Item_Max();
                                                                               }

                                                                               Set_Shop_Active();

                                                                               if(item_Instance.Button_Click) {
                                                                                   item_Instance.Button_Click.interactable = false;
                                                                               }
                                                                           }

                                                                           item_Instance.Rf_UI();
                                                                       }                                                            );
                        // Upgrades already bought out start non-clickable.
                        if(item_Instance.Data.Count_Is_Max) item_Instance.Button_Click.interactable = false;
                        list_Item_Group.Add(item_Instance);
                    }
                }
            }

            // The info slot and the lock pass run only when at least one upgrade was listed.
            if(list_Item_Data.Count > 0) {
                //显示该植物
                Set_Shop_Info_Slot(item_UI_Slot);
                Set_Shop_Active();
            }
        }

        /// <summary>
        /// Rebuilds the shop slots like Show_Shop_Group, but leaves the panel, lv_btn and info slot
        /// as they are and does not run Set_Shop_Active after building. The grade-up paths call it
        /// after changing the info slot's quality.
        /// </summary>
        public void Update_Shop_Group(Item_UI_Slot item_UI_Slot) {
           // 初始化界面
            item_Group_Shop.gameObject.Get_Childrens_Component<Transform>(true, true);

            // 初始化配置
            list_Item_Data.Clear();
            list_Item_Group.Clear();
            grand_tmp.text = item_UI_Slot.Data.quality.ToString();
            // 生效
            foreach(Item_Data_Base item_data in Singleton_Mono<Item_Mgr>.Singleton.Get_List_Item_Pool_Data()){
                if(item_data.tag == item_UI_Slot.Data.tag &&
                    item_data.quality < (item_UI_Slot.Data.quality + 2) && (!item_data.name.Contains("解锁"))) {
                    Item_UI_Slot item_Instance = Instantiate(item_Shop_Prefab, item_Group_Shop);
                    if(item_Instance) {
                        item_Instance.gameObject.SetActive(true);
                        // 避免 不是需求的物品
                        list_Item_Data.Add(item_Instance);
                        item_Instance.Init(item_data, Slot_Type.Plant_skill);
                        item_Instance.Button_Click.interactable = true;
                        item_Instance.onGetCant -= On_Item_Cost_Low;
                        item_Instance.onGetCant += On_Item_Cost_Low;
                        item_Instance.Button_Click.onClick.RemoveAllListeners();
                        item_Instance.Button_Click.onClick.AddListener(() => {
                                                                           if(Singleton_Mono<Item_Mgr>.Singleton.Try_Buy_Item(item_Instance.Data.name)) {
                                                                               Set_Shop_Active();
                                                                               item_Instance.Button_Click.interactable = false;
                                                                           }

                                                                           item_Instance.Rf_UI();
                                                                           if(item_Instance.TryGetComponent(out Shop_item_Info shop_Item)) {
                                                                                   shop_Item.Is_Item_Max();
                                                                               }
                                                                       }                                                            );
                        if(item_Instance.Data.Count_Is_Max) item_Instance.Button_Click.interactable = false;
                        list_Item_Group.Add(item_Instance);
                    }
                }
            }
        }

        /// <summary>
        ///     设置商店面板信息
        /// </summary>
        /// <param name="item_UI_Slot">点击的Icon</param>
        void Set_Shop_Info_Slot(Item_UI_Slot item_UI_Slot) {
            if(item_UI_Slot == null) {
                return;
            }

            // The info slot shows the clicked plant's data as Dave_skill, with count forced to max
            // so it reads as owned.
            item_Shop_Info_Slot.Init(item_UI_Slot.Data, Slot_Type.Dave_skill);
            item_Shop_Info_Slot.Data.count = item_Shop_Info_Slot.Data.count_Max;
        }

        void Set_Shop_Active() {
            Debug.Log("set_shop");
            // 只要存在小于当前界面等级的 没购买 优先购买 则不能被点击
            List<Item_UI_Slot> list_Not_Max = list_Item_Data.FindAll(i => ! i.Data.Count_Is_Max);
            foreach(Item_UI_Slot slot in list_Item_Data) {
                // A slot is locked while any unbought slot of lower quality exists. For example,
                // an unbought quality-1 upgrade locks every quality-2 upgrade.
                if(list_Not_Max.FindAll(i => i.Data.quality < slot.Data.quality).Count > 0) {
                    slot.Button_Click.interactable = false;
                }
                else if(item_Shop_Info_Slot.Data.quality < slot.Data.quality - 1) {
                    slot.Button_Click.interactable = false;
                }
            }

            // 刷新植物等级
            // 直接放进去比较
            List<Item_UI_Slot> list_Grade_2 = list_Item_Data.FindAll(i => i.Data.quality == 2);
            List<Item_UI_Slot> list_Grade_3 = list_Item_Data.FindAll(i => i.Data.quality == 3);
            List<Item_UI_Slot> rt_2 = list_Grade_2.FindAll(i => ! i.Data.Count_Is_Max);
            List<Item_UI_Slot> rt_3 = list_Grade_3.FindAll(i => ! i.Data.Count_Is_Max);
            // When all grade-2 upgrades are bought on a grade-1 plant, a grade-up to 2 is offered.
            // The same holds for grade 3 on a grade-2 plant; a plant just raised to 2 for free
            // waits for the grade-3 upgrades of its rebuilt list, which rt_3 has not seen.
            if(rt_2.Count < 1 && item_Shop_Info_Slot.Data.quality == 1) {
                Debug.Log("lv_2");
                Get_Up_Lv_Plant(2);
            }
            else if(rt_3.Count < 1 && item_Shop_Info_Slot.Data.quality == 2) {
                Get_Up_Lv_Plant(3);
            }
        }

        void Get_Up_Lv_Plant(int Up_lv) {
            if(lv_btn == null) return;
            // 找到物品
            List<Item_Data_Base> list_pool = Singleton_Mono<Item_Mgr>.Singleton.Get_List_Item_Data().FindAll(i => i.tag == "升级_" + Cur_itme_Type);
            if(list_pool == null || list_pool.Count < 1) {
                // With no grade-up items for this plant, its quality rises at no cost and the shop
                // is rebuilt for the new grade.
                item_Shop_Info_Slot.Data.quality = Up_lv;
                List<Item_UI_Slot> list_Grade_Next = list_Item_Data.FindAll(i => i.Data.quality == Up_lv + 1);
                if(list_Grade_Next == null || list_Grade_Next.Count < 1) {
                    Update_Shop_Group(item_Shop_Info_Slot);
                    return;
                }

                foreach(Item_UI_Slot item in list_Grade_Next) {
                    item.Button_Click.interactable = true;
                }

                Update_Shop_Group(item_Shop_Info_Slot);
                return;
            }

            // No grade-up entry for the requested grade means only a rebuild, with lv_btn left
            // hidden.
            if(list_pool.Find(i => i.quality == Up_lv) == null) {
                Update_Shop_Group(item_Shop_Info_Slot);
                return;
            }

            float cost = list_pool.Find(i => i.quality == Up_lv).cost;
            lv_btn.gameObject.SetActive(true);
            // lv_btn receives the grade, the cost of that grade's entry and the plant tag.
            // Updata_Info_Icon is the callback it is handed.
            lv_btn.Update_Lv_plant(Up_lv, cost, Cur_itme_Type, Updata_Info_Icon);
        }



        /// <summary>
        ///     更新购买面板与解锁面板的内容
        /// </summary>
        /// <param name="data"></param>
        void Updata_Info_Icon(Item_Data_Base data) {
            // Copies the new icon to the plant's tab and to the info slot. It then raises the info
            // slot's quality so that the rebuilt shop uses the new quality window.
            Main_Item_Groip.Find(i => i.Data.tag == Cur_itme_Type).Data.icon.Value = data.icon.Value;
            Main_Item_Groip.Find(i => i.Data.tag == Cur_itme_Type).Rf_UI();
            item_Shop_Info_Slot.Data.icon.Value = data.icon.Value;
            item_Shop_Info_Slot.Data.quality = data.quality;
            item_Shop_Info_Slot.Rf_UI();

            foreach(Item_UI_Slot item_UI_Slot in list_Item_Data.FindAll(i => i.Data.quality == data.quality + 1))
                item_UI_Slot.Button_Click.interactable = true;
            // Show_Shop_Group rebuilds the slots for the new quality, which replaces the slots
            // enabled just above.
            Show_Shop_Group(item_Shop_Info_Slot);
        }
    }
}
