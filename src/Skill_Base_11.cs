/*
 * When the skill initialises, swaps the unlock item's icons to this skill's sprites, then gives
 * the info.tag prefab and every character in its group the animator and skin for quality-1 plus a
 * damage_Count modifier named after this skill. This work runs from On_Skill_Init rather than on
 * level change, and the gain is read through Set_Data_Final.
 */
using Game;
using Game.Character;
using Game.Item;
using Game.Skill;
using Game.Spawn;
using UnityEngine;

public class Skill_Base_11 : Skill_Base
{
    protected override void On_Skill_Init() {
        Character_Base character;
        Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out character);   //检测预制体
        // The item key is "解锁_" plus the tag; both sprite names embed SkillName and are looked up
        // with the folder argument "Textures".
        var item=Item_Mgr.Singleton.Get_Item_Data("解锁_"+info.tag);
        item.Show_Icon = Utilities.Get_Sprite($"show_{SkillName}","Textures");
        item.icon.Value = Utilities.Get_Sprite($"Skill_{SkillName}","Textures");

        //玩家{'★★★':羽毛蛋弓; '★★★★',富贫弓;'★★★★★',电气核心能量弓}
        character?.Weapon.anim_Event.Switch_Animator(info.quality-1);
        // quality-1 indexes character_WANDOU_Name, so quality 3 picks entry 2, the same index
        // passed to Switch_Animator.
        character?.Weapon.anim_Event.SetSkin(Character_Mgr.character_WANDOU_Name[info.quality-1]);

        //添加增益                                                 
        character?.data.Add_Data_Modify(new Character_Data_Base(){name=Skill_Name(),
            damage_Count=(int)data.Set_Data_Final().value    //增益数值(Data 终值)
        },false);

        foreach (var item_0 in Character_Mgr.Singleton.Get_Character_Group(info.tag))   //挨个设置
        {
            //玩家{'★★★':羽毛蛋弓; '★★★★',富贫弓;'★★★★★',电气核心能量弓}
            item_0?.Weapon.anim_Event.Switch_Animator(info.quality-1);
            item_0?.Weapon.anim_Event.SetSkin(Character_Mgr.character_WANDOU_Name[info.quality-1]);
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
