/*
 * Skill with no-op init, level and timer hooks and a release returning true; only the config key
 * is derived.
 */
using Game;
using Game.Skill;
using UnityEngine;

public class Skill_Base_23 : Skill_Base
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
        // "Skill_Base_23" yields the last part "23", cast to E_Skill_Name.
        string[] temp=GetType().Name.Split("_");
        return ((E_Skill_Name)int.Parse(temp[temp.Length-1])).ToString();   //通过类名获取配置键
    }
}
