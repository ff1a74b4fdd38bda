using Game.Item;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UI_Up_Lv : MonoBehaviour
{
    

    public Button lv_btn;
    public string Up_Plant_tag;
    public int Up_Plant_Lv;
    public TextMeshProUGUI tmp;
    public UnityAction<Item_Data_Base> change_icon;

    private void Awake()
    {
        // Starts hidden, and is hidden again after a successful upgrade.
        gameObject.SetActive(false);
        lv_btn.onClick.AddListener(Up_lv_Plant);
    }

    public void Update_Lv_plant(int UP_lv,float cost,string cur_item_type, UnityAction<Item_Data_Base> action)
    {
        Up_Plant_tag =cur_item_type;
        Up_Plant_Lv = UP_lv;
        change_icon = action;
        tmp.text = cost.ToString();
    }

    public void Up_lv_Plant()
    {
        // An empty tag marks the button as spent, so repeated clicks do nothing until
        // Update_Lv_plant sets a new tag.
        if(Up_Plant_tag=="")
        {
            return;
        }
        // Picks the upgrade entry whose tag is "升级_" plus the plant tag and whose quality equals
        // the requested level.
        Item_Data_Base plant_data = Singleton_Mono<Item_Mgr>.Singleton.Get_List_Item_Data().FindAll(i=>i.tag== ("升级_"+Up_Plant_tag)).Find(i=>i.quality== Up_Plant_Lv);
        if(plant_data==null)
        {
            return;
        }
        // The upgrade's cost is paid in sunlight, and the upgrade is refused when that is lower
        // than the upgrade's cost.
        if(!Singleton_Mono<Item_Mgr>.Singleton.Try_Add_Item_Cost(E_Item_Name.阳光.ToString(), -plant_data.cost))
        {
            return;
        }

        // Hidden before the store rebuild, which may show it again for the next grade.
        gameObject.SetActive(false);
        Up_Plant_tag = "";
        change_icon.Invoke(plant_data);
        Singleton_Mono<Item_Mgr>.Singleton.Get_Skill(plant_data);

    }
}
