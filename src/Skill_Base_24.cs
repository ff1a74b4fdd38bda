/*
 * On each level change, adds an amount modifier named after this skill to the data of the skill in
 * use under "解锁_" plus info.tag.
 */
using Game;
using Game.Skill;
using UnityEngine;

/// <summary>
/// 小土豆助手：永久提升你的道具选取项
/// </summary>
public class Skill_Base_24 : Skill_Base
{
    protected override void On_Skill_Init() {
        
    }

    protected override bool On_Skill_Release() {
        
        return true;
    }

    protected override void On_Skill_Lv_Change_Re_Data() {

        // Data_Final is read directly rather than through Set_Data_Final, and its value truncates,
        // so 2.5 adds amount 2.
        Skill_Mgr.Singleton.Get_Skill_Use("解锁_"+info.tag).Data.Add_Data_Modify(new Skill_Data_Base(){name=Skill_Name(),
            amount=(int)data.Data_Final.value
        },false);
    }

    protected override void On_Skill_Time()
    {
        
    }

    protected override string Skill_Name() {
        string[] temp=GetType().Name.Split("_");
        return ((E_Skill_Name)int.Parse(temp[temp.Length-1])).ToString();   //通过类名获取配置键
    }
}
