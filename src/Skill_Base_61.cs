/*
 * On each level-data refresh, adds the final value as a health modifier named after this skill. It
 * goes to the owner only, not to a tag's prefab or group, and the value is not cast to int.
 */
using Game.Character;

public class Skill_Base_61 : Skill_Base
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
        owner.data.Add_Data_Modify(new Character_Data_Base()
        {
            name = this.Skill_Name(),
            health = data.Set_Data_Final().value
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
