/*
 * Drives the reward panel's item list through the event module. It empties itemSelect at init and
 * on each Item_Shop_Refresh, then raises Item_Shop_Refresh_Done while itemSelect is empty. When
 * Game_Start_Done fires, the coin slot is initialised with the 阳光 item data and a refresh follows.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Item;
using Sirenix.OdinInspector;
using Game.Spawn;

namespace Game.UI.Panel
{
    public class UI_Panel_Reward : UI_Panel_Base
    {
        #region 组件
        [SerializeField] private Transform itemSelect;
        [SerializeField] private Item_UI_Slot text_Coin;
        [SerializeField] private Item_UI_Slot item_Refresh;
        #endregion

        public override void On_Init()
        {
            //移除旧数据
            Utilities.Get_Childrens_Component<Transform>(itemSelect.gameObject, true);
            Get_Control<Button>("Button_Close")?.onClick.AddListener(() =>
            {
                UI_Module.Hide_Panel(this);
            });

            // Removing each handler before adding it keeps a single handler per event if On_Init
            // runs more than once.
            Event_Module.Del(E_Event_Name.Item_Shop_Get.ToString(), On_Item_Shop_Get);
            Event_Module.Add(E_Event_Name.Item_Shop_Get.ToString(), On_Item_Shop_Get);

            Event_Module.Del(E_Event_Name.Item_Shop_Refresh.ToString(), On_Item_Shop_Refresh);
            Event_Module.Add(E_Event_Name.Item_Shop_Refresh.ToString(), On_Item_Shop_Refresh);

            Event_Module.Del(E_Event_Name.Game_Start_Done.ToString(), On_Game_Start_Done);
            Event_Module.Add(E_Event_Name.Game_Start_Done.ToString(), On_Game_Start_Done);
        }
        private void On_Item_Shop_Get()
        {
            
        }
        private void On_Item_Shop_Refresh()
        {
            Utilities.Get_Childrens_Component<Transform>(itemSelect.gameObject, true);
            Event_Module.Cal(E_Event_Name.Item_Shop_Refresh_Done.ToString());
        }
        private void On_Game_Start_Done()
        {
            // Both null-conditionals let this run without a coin slot or an Item_Mgr. With no
            // Item_Mgr, Init receives null item data.
            text_Coin?.Init(Singleton_Mono<Item_Mgr>.Singleton?.Get_Item_Data(E_Item_Name.阳光), Slot_Type.other);
            On_Item_Shop_Refresh();
        }
    }
}
