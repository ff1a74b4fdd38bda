/*
 * An inert skill: every hook is empty and release always returns true. Only Skill_Name does work,
 * giving the enum member name for 62.
 */
using UnityEngine;

public class Skill_Base_62 : Skill_Base
{
    protected override void On_Skill_Init()
    {
    }
    protected override bool On_Skill_Release()
    {
        return true;
    }
    protected override void On_Skill_Lv_Change_Re_Data()
    {

    }

    protected override void On_Skill_Time()
    {

    }

    protected override string Skill_Name()
    {
        string[] strings = this.GetType().Name.Split("_");
        return ((Game.Skill.E_Skill_Name)int.Parse(strings[^1])).ToString();
    }
}
