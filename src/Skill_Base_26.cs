/*
 * When the skill level changes, adds a health modifier named after this skill to the spawn prefab
 * for the unit tag and to every unit now in that tag's group. The level value is cast to int, so
 * 12.8 adds 12.
 */
using Game.Character;
using Game.Item;
using Game.Skill;
using Game.Spawn;

public class Skill_Base_26 : Skill_Base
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
        var prefab = Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag);

        prefab.TryGetComponent(out Character_Base target);

        target?.data.Add_Data_Modify(new Character_Data_Base()
        {
            name = Skill_Name(),
            health = (int)data.Data_Final.value
        });

        var chas = Character_Mgr.Singleton.Get_Character_Group(info.tag);

        foreach (var cha in chas)
        {
            cha?.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = Skill_Name(),
                health = (int)data.Data_Final.value
            });
        }
    }

    protected override void On_Skill_Time() { }

    /// <summary>
    /// Takes the text after the last underscore of the type name (here "26"), parses it, casts it
    /// to E_Skill_Name and returns that member's name.
    /// </summary>
    protected override string Skill_Name() => ((E_Skill_Name)int.Parse(GetType().Name.Split("_")[^1])).ToString();
}
