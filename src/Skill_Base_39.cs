/*
 * Slows enemies near units of this tag. Skill is attached to the onUpdate event of the spawn
 * prefab and of each unit now in the group that has a weapon. Each call adds a move-speed modifier
 * named after this skill to every enemy on layer 6 within radius 3 of the point it receives.
 */
using Game.Character;
using Game.Skill;
using Game.Spawn;
using UnityEngine;

public class Skill_Base_39 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out Character_Base chara);
        if (chara?.Weapon)
        {
            chara?.onUpdate.RemoveListener(Skill);
            chara?.onUpdate.AddListener(Skill);
        }
        var characters = Character_Mgr.Singleton.Get_Character_Group(info.tag);
        foreach (var item in characters)
        {
            chara = item;
            if (chara?.Weapon)
            {
                chara?.onUpdate.RemoveListener(Skill);
                chara?.onUpdate.AddListener(Skill);
            }
        }
    }

    protected override bool On_Skill_Release()
    {
        return true;
    }

    protected override void On_Skill_Lv_Change_Re_Data()
    {
    }

    private void Skill(Vector3 point)
    {
        var cols = Physics.OverlapSphere(point, 3, 1 << 6);

        foreach (var target in cols)
        {
            if (!target.TryGetComponent(out Character_Base target_cha))
                continue;

            if (target_cha.data.normal.team == owner.data.normal.team || target_cha == owner)
                continue;

            // The cut is based on normal speed, not final speed: for a value of 30 and a normal
            // speed of 5, the modifier is -5 × (1 - 0.3) = -3.5.
            target_cha.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = Skill_Name(),
                move_Speed = -target_cha.data.normal.move_Speed * (1 - data.Set_Data_Final().value / 100)
            });
        }
    }

    protected override void On_Skill_Time()
    {
    }
    protected override string Skill_Name() => ((E_Skill_Name)int.Parse(GetType().Name.Split("_")[^1])).ToString();
}
