/*
 * Makes units of this tag burst on death. A listener on the spawn prefab and on each unit now in
 * the group hurts every enemy on layer 6 within radius 2 of the point passed with the death event,
 * dealing the skill's final value. Remove-then-add keeps a repeated init from subscribing twice.
 */
using Game.Character;
using Game.Skill;
using UnityEngine;
using Game.Health;
using Game.Spawn;

public class Skill_Base_29 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        // The listener goes on the spawn prefab and on the units already in the group.
        Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out Character_Base character);

        character.onDead.RemoveListener(Skill);
        character.onDead.AddListener(Skill);
        string tag = info.tag;
        var characters = Character_Mgr.Singleton.Get_Character_Group(tag);
        foreach (var item in characters)
        {
            item.onDead.RemoveListener(Skill);
            item.onDead.AddListener(Skill);
        }
    }

    private void Skill(GameObject atker, Vector3 owner_point)
    {
        var cols = Physics.OverlapSphere(owner_point, 2, 1 << 6);

        // The colliders are passed along under "Boom_Count" with the tag before any filtering, so
        // allies and non-characters are included.
        Event_Module.Cal("Boom_Count", info.tag, cols);

        foreach (var target in cols)
        {
            if (!target.TryGetComponent(out Character_Base target_cha))
                continue;

            // Team is compared on the normal data here, not on the final data.
            if (target_cha.data.normal.team == owner.data.normal.team || target_cha == owner)
                continue;

            if (!target_cha.TryGetComponent(out I_Health recer))
                continue;

            recer.Take_Hurt(data.Set_Data_Final().value, owner.gameObject, Attack_Type.jianguoqiang, null, null);
        }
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
