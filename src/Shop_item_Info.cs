/*
 * Restyles a shop entry as maxed out: Is_Item_Max reads the sibling Item_UI_Slot's data and, only
 * when Count_Is_Max is set, calls Max_action to swap the icon, tint the text and hide the buy
 * button.
 */
using Game.Item;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Game;

public class Shop_item_Info : MonoBehaviour
{
    //最大层数标识
    public Sprite Max_Tag;
    //信息文字 层数文字也包含在这里
    public TextMeshProUGUI tmp;
    //图标
    public Image tag_image;
    //商店按钮对象
    public GameObject Shop_btn;

    /// <summary>
    /// 绑定的增益物品格式化显示满级样式
    /// </summary>
    public void Is_Item_Max()
    {
        // Objects without an Item_UI_Slot are skipped with no change.
        if(!TryGetComponent(out Item_UI_Slot _item) ) return;
        Debug.Log(_item.Data.Count_Is_Max);
        if(!_item.Data.Count_Is_Max) return;
        
        Max_action();
    }

    /// <summary>
    /// 显示最大层数
    /// </summary>
    public void Max_action(){  //显示(满级)
        tag_image.sprite=Max_Tag;
        tmp.color=new Color(0.996f,0.635f,0);
        Shop_btn.SetActive(false);
    }
}
