/*
 * At skill init, points the unlock item's icons at this skill's sprites, then puts the info.tag
 * prefab and each character in its group into state "Other" with a fixed skin and a damage_Count
 * modifier named after this skill. The other hooks do nothing beyond release returning true.
 */
using Game;
using Game.Character;
using Game.Item;
using Game.Skill;
using Game.Spawn;
using UnityEngine;

public class Skill_Base_18 : Skill_Base
{
    protected override void On_Skill_Init() {
        Character_Base character;
        Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out character);   //检测预制体

        // The "解锁_" prefix plus info.tag selects the item whose icons change; both sprite names
        // embed SkillName.
        var item=Item_Mgr.Singleton.Get_Item_Data("解锁_"+info.tag);
        item.Show_Icon = Utilities.Get_Sprite($"show_{SkillName}","Textures");
        item.icon.Value = Utilities.Get_Sprite($"Skill_{SkillName}","Textures");

        //完全体是土豆兄弟
        character?.State.Switch_State("Other");
        // The skin name is a fixed literal, so quality has no effect here, unlike skill 11.
        character?.Weapon.anim_Event.SetSkin("双头向日葵");

        //添加增益                                                 
        character?.data.Add_Data_Modify(new Character_Data_Base(){name=Skill_Name(),
            damage_Count=(int)data.Set_Data_Final().value    //增益数值(Data 终值)
        },false);

        foreach (var item_0 in Character_Mgr.Singleton.Get_Character_Group(info.tag))   //挨个设置
        {
            //完全体是土豆兄弟
            item_0?.State.Switch_State("Other");
            item_0?.Weapon.anim_Event.SetSkin("双头向日葵");
            //添加增益
            item_0?.data.Add_Data_Modify(new Character_Data_Base(){name=Skill_Name(),
                damage_Count=(int)data.Set_Data_Final().value     //增益数值(Data 终值)
            },false);
        }
    }

    protected override bool On_Skill_Release() {
        
        return true;
    }

    protected override void On_Skill_Lv_Change_Re_Data() {
        
    }

    protected override void On_Skill_Time()
    {
        
    }

    protected override string Skill_Name() {
        string[] temp=GetType().Name.Split("_");
        return ((E_Skill_Name)int.Parse(temp[temp.Length-1])).ToString();   //通过类名获取配置键
    }
}
