/*
 * Gives units of this tag a chance to kill outright on a weapon hit. A listener goes on the weapon
 * of the spawn prefab and of each unit now in the group, and any unit without a weapon is skipped.
 * Removing before adding stops double subscription.
 */
using Game.Character;
using Game.Health;
using Game.Skill;
using Game.Spawn;

public class Skill_Base_38 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out Character_Base chara);

        if (chara?.Weapon)
        {
            chara?.Weapon.onHit.RemoveListener(Skill);
            chara?.Weapon.onHit.AddListener(Skill);
        }
        var characters = Character_Mgr.Singleton.Get_Character_Group(info.tag);
        foreach (var item in characters)
        {
            chara = item;
            if (chara?.Weapon)
            {
                chara?.Weapon.onHit.RemoveListener(Skill);
                chara?.Weapon.onHit.AddListener(Skill);
            }
        }
    }

    private void Skill(I_Health health)
    {
        // Random.Range with ints returns 0 to 99, so a value of 25 passes on 25 of 100 rolls. A
        // value of 0 never passes, and 100 or more always does.
        if (UnityEngine.Random.Range(0, 100) >= data.Set_Data_Final().value)
            return;

        health.Take_Dead(owner.gameObject, Attack_Type.shirhua);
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
