/*
 * On each level-data refresh, adds the final value as a damage modifier named after this skill.
 * The value is cut to an int and goes to the tag's prefab and to every non-null member of its
 * character group.
 */
using Game.Character;

public class Skill_Base_50 : Skill_Base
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
        // If the prefab object has no Character_Base, only the group members are changed.
        if (Singleton_Mono<Game.Spawn.Spawn_Mgr>.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out Character_Base character_Base))
        {
            character_Base.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = this.Skill_Name(),
                damage = (int)data.Data_Final.value
            }, false);
        }
        Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(this.info.tag).ForEach(delegate (Character_Base item)
        {
            item?.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = this.Skill_Name(),
                damage = (int)data.Data_Final.value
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
