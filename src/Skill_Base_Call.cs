/*
 * Skill with no effects, named by E_Skill_Name.解锁 alone. Every hook is empty, and release always
 * succeeds once the skill is ready.
 */
using Game.Skill;

public class Skill_Base_Call : Skill_Base
{
    protected override void On_Skill_Lv_Change_Re_Data()
    {
    }

    protected override void On_Skill_Init()
    {
    }

    protected override void On_Skill_Time()
    {
    }

    protected override string Skill_Name()
    {
        return $"{E_Skill_Name.解锁}";
    }

    protected override bool On_Skill_Release()
    {
        return true;
    }
}
