/*
 * On each level change, adds a health modifier named after this skill to the info.tag spawn prefab
 * and to every character currently in that group; nothing else changes.
 */
using Game;
using Game.Character;
using Game.Skill;
using Game.Spawn;
using UnityEngine;

/// <summary>
/// 补充营养(所有土豆的HP+8%)
/// </summary>
public class Skill_Base_17 : Skill_Base
{
    protected override void On_Skill_Init() {
        
    }

    protected override bool On_Skill_Release() {
        
        return true;
    }

    protected override void On_Skill_Lv_Change_Re_Data() {
        Character_Base character;
        // If the prefab lacks Character_Base, character stays null and only the group loop has
        // effect.
        Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out character);   //检测预制体
        //增加生命值
        character?.data.Add_Data_Modify(new Character_Data_Base(){name=Skill_Name(),
            health=(int)data.Set_Data_Final().value    //增益数值(Data 终值)
        },false);

        // Set_Data_Final is called again for each member, and its value is truncated, so 8.6 adds
        // 8 health.
        foreach (var item in Character_Mgr.Singleton.Get_Character_Group(info.tag))   //挨个设置
        {
            //增加生命值
            item?.data.Add_Data_Modify(new Character_Data_Base(){name=Skill_Name(),
                health=(int)data.Set_Data_Final().value     //增益数值(Data 终值)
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
