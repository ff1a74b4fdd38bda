using System.Collections.Generic;
using Game.Character;
using Game.Skill;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each skill tick lowers the damage of enemies inside the owner's attack distance.
/// </summary>
public class Skill_Base_32 : Skill_Base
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

    /// <summary>
    /// 上次减伤的敌人
    /// </summary>
    private readonly List<Character_Base> list_Target = new List<Character_Base>();

    protected override void On_Skill_Time()
    {
        // The last tick's reduction is lifted first: an enemy out of range gets its damage back, and the
        // new reduction is taken from the damage without it.
        foreach (var target_Old in list_Target)
            if (target_Old) target_Old.data.Del_Data_Modify(Skill_Name());
        list_Target.Clear();

        var cols = Physics.OverlapSphere(transform.position, owner.data.final.damage_Distance, 1 << 6);

        foreach (var target in cols)
        {
            if (!target.TryGetComponent(out Character_Base target_cha))
                continue;

            if (target_cha.data.normal.team == owner.data.normal.team || target_cha == owner)
                continue;
            list_Target.Add(target_cha);

            target_cha.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = Skill_Name(),
                damage = -target_cha.data.final.damage * data.Set_Data_Final().value
            });
        }
    }
    protected override string Skill_Name() => ((E_Skill_Name)int.Parse(GetType().Name.Split("_")[^1])).ToString();
}
