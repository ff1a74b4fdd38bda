using Game.Character;
using Game.Skill;

/// <summary>
/// Adds the level value to the cd of the unlock skill for this unit tag, cast to int.
/// </summary>
public class Skill_Base_43 : Skill_Base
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
        Skill_Mgr.Singleton.Get_Skill_Use("解锁_" + info.tag).Data.Add_Data_Modify(new Skill_Data_Base()
        {
            name = Skill_Name(),
            cd = (int)data.Data_Final.value
        });
    }

    protected override void On_Skill_Time() { }
    protected override string Skill_Name() => ((E_Skill_Name)int.Parse(GetType().Name.Split("_")[^1])).ToString();
}
