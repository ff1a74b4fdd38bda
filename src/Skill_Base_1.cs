/*
 * Skill whose hooks do nothing and whose release reports true; only its config key is computed.
 */
using Game;
using Game.Skill;
using UnityEngine;

public class Skill_Base_1 : Skill_Base
{
    protected override void On_Skill_Init() {
        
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
        // "Skill_Base_1" splits into three parts, and "1" parses to enum value 1.
        string[] temp=GetType().Name.Split("_");
        return ((E_Skill_Name)int.Parse(temp[temp.Length-1])).ToString();   //通过类名获取配置键
    }
}
