/*
 * On each level change, adds a damage_Rate modifier named after this skill to the info.tag prefab
 * and to every character in that group; unlike skill 12, this targets the group itself rather than
 * nearby enemies.
 */
using Game;
using Game.Character;
using Game.Skill;
using Game.Spawn;
using UnityEngine;

public class Skill_Base_21 : Skill_Base
{
    protected override void On_Skill_Init() {
        
    }

    protected override bool On_Skill_Release() {
        
        return true;
    }

    protected override void On_Skill_Lv_Change_Re_Data() {
        Character_Base character;
        Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out character);   //检测预制体
        character?.data.Add_Data_Modify(new Character_Data_Base(){name=Skill_Name(),
            damage_Rate=(int)data.Set_Data_Final().value    //增益数值(Data 终值)
        },false);

        foreach (var item in Character_Mgr.Singleton.Get_Character_Group(info.tag))   //挨个设置
        {
            // Group members come from Get_Character_Group at call time; ?. skips null entries, and
            // the float final value is truncated to int.
            item?.data.Add_Data_Modify(new Character_Data_Base(){name=Skill_Name(),
                damage_Rate=(int)data.Set_Data_Final().value     //增益数值(Data 终值)
            },false);
        }
    }

    protected override void On_Skill_Time()
    {
        
    }

    protected override string Skill_Name() {
        string[] temp=GetType().Name.Split("_");
        return ((E_Skill_Name)int.Parse(temp[temp.Length-1])).ToString();   //通过类名获取配置键
    }
}
