/*
 * Each time level data is refreshed, adds this skill's final value as a damage_Rate modifier to
 * the characters tied to info.tag. The other hooks do nothing, and release always succeeds.
 */
using Game.Character;

public class Skill_Base_46 : Skill_Base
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
        // The (int) cast drops any fraction, so a final value of 12.7 adds 12. The same modifier
        // goes to the prefab object and to each group member, and null group entries are skipped
        // by the ?. call.
        if (Singleton_Mono<Game.Spawn.Spawn_Mgr>.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out Character_Base character_Base))
        {
            character_Base.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = this.Skill_Name(),
                damage_Rate = (int)data.Data_Final.value
            }, false);
        }
        Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(this.info.tag).ForEach(delegate (Character_Base item)
        {
            item?.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = this.Skill_Name(),
                damage_Rate = (int)data.Data_Final.value
            }, false);
        });
    }
    protected override void On_Skill_Time()
    {

    }

    protected override string Skill_Name()
    {
        // Takes the number after the last underscore of the class name: Skill_Base_46 splits into
        // Skill, Base and 46, so enum value 46 gives the name. int.Parse throws if that segment is
        // not a number.
        string[] strings = this.GetType().Name.Split("_");
        return ((Game.Skill.E_Skill_Name)int.Parse(strings[^1])).ToString();
    }
}
