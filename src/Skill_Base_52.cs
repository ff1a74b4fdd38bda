/*
 * On each level-data refresh, adds the final value, truncated to an int, as a cd modifier named
 * after this skill. The modifier goes to the skill that Skill_Mgr returns for the prefixed
 * info.tag key.
 */
using Game.Character;
using Game.Skill;

public class Skill_Base_52 : Skill_Base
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
        // The key matches the unlock item key Skill_Base_5 builds for the same tag.
        Singleton_Mono<Skill_Mgr>.Singleton.Get_Skill_Use("解锁_" + this.info.tag).Data.Add_Data_Modify(new Skill_Data_Base()
        {
            name = this.Skill_Name(),
            cd = (int)data.Data_Final.value
        }, false);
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
