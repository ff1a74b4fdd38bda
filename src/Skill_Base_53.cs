/*
 * On each level-data refresh, adds the final value as a health modifier named after this skill.
 * The value is truncated to an int and goes to the tag's prefab and to every non-null member of
 * its character group.
 */
using Game.Character;

public class Skill_Base_53 : Skill_Base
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
        if (Singleton_Mono<Game.Spawn.Spawn_Mgr>.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out Character_Base character_Base))
        {
            character_Base.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = this.Skill_Name(),
                health = (int)data.Data_Final.value
            }, false);
        }
        // Null group entries are skipped by ?. and each member gets the same truncated value as
        // the prefab, so 40.9 adds 40.
        Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(this.info.tag).ForEach(delegate (Character_Base item)
        {
            item?.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = this.Skill_Name(),
                health = (int)data.Data_Final.value
            }, false);
        });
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
