/*
 * When the skill level changes, adds a damage-rate modifier named after this skill to the spawn
 * prefab for the unit tag and to every unit now in its group. The level value is cast to int, so
 * 2.5 adds 2.
 */
using Game.Character;
using Game.Item;
using Game.Skill;
using Game.Spawn;

public class Skill_Base_37 : Skill_Base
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
            damage_Rate = (int)data.Data_Final.value
        });

        var chas = Character_Mgr.Singleton.Get_Character_Group(info.tag);

        foreach (var cha in chas)
        {
            cha?.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = Skill_Name(),
                damage_Rate = (int)data.Data_Final.value
            });
        }
    }

    protected override void On_Skill_Time() { }

    protected override string Skill_Name() => ((E_Skill_Name)int.Parse(GetType().Name.Split("_")[^1])).ToString();
}
