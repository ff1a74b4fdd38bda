/*
 * Makes the owner and each unit now in its tag's group strike back when hurt: every enemy on
 * physics layer 6 within radius 1 of the attacker takes the skill's final value as damage.
 * Removing the listener before adding it keeps a repeated init from subscribing Skill twice.
 */
using Game.Character;
using Game.Skill;
using UnityEngine;
using Game.Health;
using Game.Spawn;

public class Skill_Base_28 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        owner.onHurt.RemoveListener(Skill);
        owner.onHurt.AddListener(Skill);

        string tag = info.tag;
        var characters = Character_Mgr.Singleton.Get_Character_Group(tag);
        foreach (var item in characters)
        {
            item.onHurt.RemoveListener(Skill);
            item.onHurt.AddListener(Skill);
        }

    }

    public void Skill(GameObject atker, Vector3 owner_point)
    {
        var cols = Physics.OverlapSphere(atker.transform.position, 1, 1 << 6);

        foreach (var target in cols)
        {
            if (!target.TryGetComponent(out Character_Base target_cha))
                continue;

            // Team is compared on the final data, so a unit on the owner's team, or the owner
            // itself, takes no damage.
            if (target_cha.data.final.team == owner.data.final.team || target_cha == owner)
                continue;

            if (!target_cha.TryGetComponent(out I_Health recer))
                continue;

            recer.Take_Hurt(data.Set_Data_Final().value, owner.gameObject, Attack_Type.jianguoqiang, null, null);
        }
    }

    private void OnDrawGizmosSelected()
    {
        // Editor gizmo: a wire sphere of radius 3 around this object, drawn while it is selected.
        Gizmos.DrawWireSphere(transform.position, 3);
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
