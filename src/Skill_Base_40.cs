/*
 * Heals the killer whenever a unit of this tag kills. Skill is attached to the onKill event of the
 * weapon on the spawn prefab and on each unit now in the group, and is removed first so it is
 * never added twice.
 */
using Game.Character;
using Game.Health;
using Game.Skill;
using Game.Spawn;

public class Skill_Base_40 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out Character_Base chara);
        if (chara?.Weapon)
        {
            chara?.Weapon.onKill.RemoveListener(Skill);
            chara?.Weapon.onKill.AddListener(Skill);
        }
        var characters = Character_Mgr.Singleton.Get_Character_Group(info.tag);
        foreach (var item in characters)
        {
            chara = item;
            if (chara?.Weapon)
            {
                chara?.Weapon.onKill.RemoveListener(Skill);
                chara?.Weapon.onKill.AddListener(Skill);
            }
        }
    }

    private void Skill(I_Health deader,Character_Base character)
    {
        // The heal amount is the skill's final value; a character whose Health is null is skipped.
        character.Health?.Heal(data.Set_Data_Final().value);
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
    protected override string Skill_Name() => ((E_Skill_Name)int.Parse(GetType().Name.Split("_")[^1])).ToString();
}
