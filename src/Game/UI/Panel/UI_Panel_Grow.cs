/*
 * Runs a pick-an-item shop tied to GameManager's pause list: each Get_Select_Item call rolls up to
 * three random items from the Item_Mgr pool, skipping tagged and maxed-out entries, and parents
 * new slots under item_Select_Group. Purchases raise Cur_Shop_Count and close the panel when it
 * reaches Max_Shop_Count, while the refresh button spends one of Cur_Rf_Count to roll again.
 * Open_Panel disables the player's Game input; Close_Panel re-enables it, resets both counters and
 * tells Wave_Mgr the store is closed.
 */
using Game.Character;
using Game.Item;
using Game.Spawn;
using PrimeTween;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.Panel
{
    public class UI_Panel_Grow : UI_Panel_Base
    {
        [SerializeField] Transform item_Select_Group;

        [SerializeField] Item_UI_Slot Item_Prefab;

        [SerializeField] UI_Text item_Cost_Text;

        public int Max_Rf_Count;
        public int Cur_Rf_Count;
        public int Max_Shop_Count;
        public int Cur_Shop_Count;

        public TMPro.TextMeshProUGUI Rf_Txt;
        public TMPro.TextMeshProUGUI shop_Txt;
        public TMPro.TextMeshProUGUI wave_txt;

        public override void On_Init()
        {
            // Setting gamePause here makes the base Get report every show and hide of this panel
            // to GameManager's pause list.
            gamePause = true;

            Event_Module.Del<Item_Data_Base>(E_Event_Name.Item_Cost_Change.ToString(), On_Item_Cost_Change);
            Event_Module.Add<Item_Data_Base>(E_Event_Name.Item_Cost_Change.ToString(), On_Item_Cost_Change);


            this.Get_Control<Button>("Btn_Close")?.onClick.AddListener(() => { Close_Panel(); } );
            this.Get_Control<Button>("Item_Refresh_Btn")?.onClick.AddListener(Rf_Item);

            Get_Select_Item();


            Cur_Rf_Count = Max_Rf_Count;
            Updata_Rf_txt(Cur_Rf_Count, Max_Rf_Count);
        }

        void On_Item_Cost_Change(Item_Data_Base item)
        {
            if (item.name == E_Item_Name.脑子.ToString())
            {
                item_Cost_Text?.Set_Text(Singleton_Mono<Item_Mgr>.Singleton?.Brain_Cost);
            }
        }

        void On_Item_Cost_Low()
        {
            // Shakes the cost label when a slot reports it cannot be bought.
            Tween.ShakeLocalPosition(item_Cost_Text.transform, new Vector3(15, 15, 0), 1, 10, true);
        }

        void Get_Select_Item()
        {
            Utilities.Get_Childrens_Component<Transform>(item_Select_Group.gameObject, true);

            List<Item_UI_Slot> item_Shop = Get_Item_Shop_Prefab(3);

            for (int i = 0; i < item_Shop.Count; ++i)
            {
                GameObject item = item_Shop[i].gameObject;

                if(item.TryGetComponent<Item_UI_Slot>(out var item_Slot_UI))
                {
                    item_Slot_UI.image_Icon.SetNativeSize();
                    // Native size first so the icon's height is known before it is lowered by half
                    // of it inside its slot.
                    item_Slot_UI.image_Icon.rectTransform.localPosition = new Vector3(0, -(item_Slot_UI.image_Icon.rectTransform.rect.height / 2), 0);
                }

                item.transform.SetParent(item_Select_Group);
            }
        }

        public List<Item_UI_Slot> Get_Item_Shop_Prefab(int count)
        {
            List<Item_UI_Slot> item_List = new List<Item_UI_Slot>();

            List<Item_Data_Base> item_Pool = Singleton_Mono<Item_Mgr>.Singleton.Get_List_Item_Pool_Data();

            // Entries with either tag, or with Count_Is_Max set, are dropped from the returned
            // list before drawing.
            item_Pool.RemoveAll((i) => i.tag.Contains("其他"));
            item_Pool.RemoveAll((i) => i.tag.Contains("植物"));
            item_Pool.RemoveAll((i) => i.Count_Is_Max);

            Debug.Log(item_Pool.Count);
            for (int i = 0; i < count; ++i)
            {
                // Draws without replacement: each pick leaves the pool, so a pool of two yields
                // two slots even when three are asked for.
                if (item_Pool.Count < 1) break;

                Item_Data_Base item_Data = item_Pool[Random.Range(0, item_Pool.Count)];

                Item_UI_Slot item_Slot = GameObject.Instantiate(Item_Prefab);
                item_Slot.Init(item_Data, Slot_Type.Dave_skill);

                item_List.Add(item_Slot);
                item_Pool.Remove(item_Data);

                // Removing before adding keeps one subscription per handler on the fresh slot.
                item_Slot.onGetCant -= On_Item_Cost_Low;
                item_Slot.onGetCant += On_Item_Cost_Low;

                item_Slot.onBuy -= shop_Rf_Item;
                item_Slot.onBuy += shop_Rf_Item;
            }

            return item_List;
        }

        public void Updata_Rf_txt(int cur,int max)
        {
            Rf_Txt.text = cur.ToString() + "/" + max.ToString();
        }
        public void Updata_shop_txt(int cur, int max)
        {
            shop_Txt.text = "商品 " + cur.ToString() + "/" + max.ToString();
        }

        private void Rf_Item()
        {
            // With no refreshes left the click does nothing; a refresh only counts when
            // Try_Add_Item_Cost returns true, so with Max_Rf_Count 3 a fourth click is ignored
            // until Close_Panel restores the count.
            if (Cur_Rf_Count <= 0) return;

            if(Singleton_Mono<Item_Mgr>.Singleton.Try_Add_Item_Cost(E_Item_Name.阳光.ToString(), 0))
            {
                Get_Select_Item();

                Cur_Rf_Count -= 1;
                Updata_Rf_txt(Cur_Rf_Count, Max_Rf_Count);
            }
        }

        public override void Open_Panel()
        {
            base.Open_Panel();
            Singleton_Mono<Character_Mgr>.Singleton.Player.input_Player.Input.Game.Disable();


            wave_txt.text = "第 " + Singleton_Mono<Wave_Mgr>.Singleton.wave_Cur.ToString() + " 波";
            On_Item_Cost_Change(Singleton_Mono<Item_Mgr>.Singleton.Get_Item_Data(E_Item_Name.脑子));
            Get_Select_Item();
        }

        void shop_Rf_Item()
        {
            Cur_Shop_Count += 1;
            Updata_shop_txt(Cur_Shop_Count, Max_Shop_Count);
            // With Max_Shop_Count 2 the second purchase closes the panel.
            if(Cur_Shop_Count >= Max_Shop_Count)
            {
                Close_Panel();
            }
        }

        void Close_Panel()
        {
            // Counters reset on close so the next opening starts with a full refresh allowance and
            // no purchases.
            Cur_Shop_Count = 0;
            Cur_Rf_Count   = Max_Rf_Count;
            Updata_Rf_txt(Cur_Rf_Count, Max_Rf_Count);
            Updata_shop_txt(Cur_Shop_Count, Max_Shop_Count);
            Singleton_Mono<Character_Mgr>.Singleton.Player.input_Player.Input.Game.Enable();

            UI_Module.Hide_Panel(this);
            Singleton_Mono<Wave_Mgr>.Singleton.Close_Store();
        }
    }
}
