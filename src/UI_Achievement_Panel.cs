/*
 * Panel that shows every achievement held by Achievement_Manager when opened. It reuses the item
 * views already under the container and instantiates a Resources prefab for any extra
 * achievements. The back button hides the panel.
 */
using Game.UI.Panel;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Achievement_Panel : UI_Panel_Base
{
    public GameObject acm_item_contain;
    public List<UI_Acm_Item> acm_item_list;
    public List<ACM_Data> acm_all_list;

    public override void On_Init()
    {
        acm_item_list = new List<UI_Acm_Item>();
        acm_all_list = new List<ACM_Data>();
        // Collects the item views already present, active ones only, before any are created.
        acm_item_contain.GetComponentsInChildren(acm_item_list);
        Get_Control<Button>("Back_btn").onClick.AddListener(() => { Game.UI.UI_Module.Hide_Panel(gameObject); });
    }
    public override void Open_Panel()
    {
        base.Open_Panel();
        Update_Show_Item();
    }

    public void Update_Show_Item()
    {
        acm_all_list = Singleton_Mono<Achievement_Manager>.Singleton.acm_list;
        for (int i =  0;i<acm_all_list.Count;i++)
        {
            // Existing views are reused by index. When there are fewer achievements than views,
            // the extra views keep whatever they showed before.
            if(i<=acm_item_list.Count-1)
            {
                acm_item_list[i]?.Init_Item(acm_all_list[i]);
            }
            else
            {
                // New views are parented to the container and added to the list, so they are
                // reused on the next open.
                UI_Acm_Item item = Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/Component/UI_acm_Item"), acm_item_contain.transform).GetComponent<UI_Acm_Item>();
                item.Init_Item(acm_all_list[i]);
                acm_item_list.Add(item);
            }
        }

    }

}
