/*
 * On each level change, adds a cd modifier named after this skill to the data of the skill in use
 * under "解锁_" plus info.tag; the other hooks are empty.
 */
using Game;
using Game.Skill;
using UnityEngine;

/// <summary>
/// 小土豆助手：让玩家获得道具的时间提前
/// </summary>
public class Skill_Base_25 : Skill_Base
{
    protected override void On_Skill_Init() {
        
    }

    protected override bool On_Skill_Release() {
        
        return true;
    }

    protected override void On_Skill_Lv_Change_Re_Data() {
        // The cd gain is the final value truncated to int, so 1.9 gives 1 and 0.6 gives 0.
        Skill_Mgr.Singleton.Get_Skill_Use("解锁_"+info.tag).Data.Add_Data_Modify(new Skill_Data_Base(){name=Skill_Name(),
            cd=(int)data.Data_Final.value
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
