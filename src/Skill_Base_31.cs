using Game.Character;
using Game.Skill;
using UnityEngine;

/// <summary>
/// Each skill tick lowers the damage of enemies within radius 2 of the owner.
/// </summary>
public class Skill_Base_31 : Skill_Base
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
    }

    protected override void On_Skill_Time()
    {
        var cols = Physics.OverlapSphere(owner.transform.position, 2, 1 << 6);

        foreach (var target in cols)
        {
            if (!target.TryGetComponent(out Character_Base target_cha))
                continue;

            if (target_cha.data.normal.team == owner.data.normal.team || target_cha == owner)
                continue;

            target_cha.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = Skill_Name(),
                damage = -target_cha.data.final.damage * (1 - data.Set_Data_Final().value / 100)
            });
        }
    }
    protected override string Skill_Name() => ((E_Skill_Name)int.Parse(GetType().Name.Split("_")[^1])).ToString();
}
