using Game.Character;
using Game.Skill;
using System.Collections;
using UnityEngine;
using Game.Spawn;

/// <summary>
/// When a unit of this type is hurt, it may lengthen the attacker's attack interval by half for 5 seconds.
/// </summary>
public class Skill_Base_30 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out Character_Base character);

        character.onHurt.RemoveListener(Skill);
        character.onHurt.AddListener(Skill);
        string tag = info.tag;
        var characters = Character_Mgr.Singleton.Get_Character_Group(tag);
        foreach (var item in characters)
        {
            item.onHurt.RemoveListener(Skill);
            item.onHurt.AddListener(Skill);
        }
    }

    private void Skill(GameObject atker, Vector3 owner_point)
    {
        // The value is a percent chance. Random.Range(0,100) gives 0 to 99, so a value of 30
        // triggers on 30 of 100 rolls, and 0 never triggers.
        if (Random.Range(0, 100) >= data.Set_Data_Final().value)
            return;

        if(atker.TryGetComponent(out Character_Base target))
            GameManager.Singleton.StartCoroutine(C_Skill(target));
    }

    IEnumerator C_Skill(Character_Base target)
    {
        // The half is taken from the final rate at the moment of the hit. For a rate of 10 the
        // modifier is +5.
        target.data.Add_Data_Modify(new Character_Data_Base()
        {
            name = Skill_Name(),
            damage_Rate = target.data.final.damage_Rate / 2
        });

        yield return new WaitForSeconds(5);

        // Removal is by name, so this modifier is cleared by its name.
        target.data.Del_Data_Modify(Skill_Name());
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
