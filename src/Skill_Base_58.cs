/*
 * Each real attack by a weapon of the tag's characters sets off two blasts, one on each side of
 * the attack point along Z. Each blast sits as far out as this skill's final value. A blast hurts
 * every I_Health collider in range except same-team characters and the owner, then shows the
 * owner's bomb weapon effect if there is one.
 */
using Game.Character;
using Game.Health;
using Game.Spawn;
using UnityEngine;

public class Skill_Base_58 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        //上下区域爆炸技能
        Singleton_Mono<Game.Spawn.Spawn_Mgr>.Singleton.Get_Prefab_Real(this.info.tag).TryGetComponent(out Character_Base character);

        // Removing before adding leaves one registration per weapon when init repeats.
        if (character?.Weapon)
        {
            character?.Weapon.onAtk_Real.RemoveListener(Skill);
            character?.Weapon.onAtk_Real.AddListener(Skill);
        }

        Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(this.info.tag).ForEach(delegate (Character_Base item)
        {
            character = item;
            if (character?.Weapon)
            {
                character?.Weapon.onAtk_Real.RemoveListener(Skill);
                character?.Weapon.onAtk_Real.AddListener(Skill);
            }
        });
    }

    private void Skill(I_Health hitHealth, Vector3 owner_point)
    {
        // i takes -1 then 1. With a final value of 2 and an attack point at z = 5, the blasts land
        // at z = 3 and z = 7.
        for (int i = -1; i < 2; i += 2)
        {
            Vector3 offset = new Vector3(0, 0, i * data.Set_Data_Final().value);
            var position = owner_point + offset;
            // The radius is the owner's final damage_Distance. A target inside both spheres is
            // found twice and hurt twice.
            foreach (var item in Physics.OverlapSphere(position, owner.data.final.damage_Distance, 64))
            {
                if (item.TryGetComponent(out I_Health health))
                {
                    if (!item.TryGetComponent(out Character_Base character_Base))
                    {
                        // Damage and team come from this skill's owner, not from the character
                        // whose weapon fired. Health holders without a Character_Base are always
                        // hurt.
                        health.Take_Hurt(owner.data.final.damage, owner.gameObject, Attack_Type.yintao_zhadan);
                        continue;
                    }
                    if (character_Base.data.normal.team != owner.data.normal.team && character_Base != owner)
                    {
                        health.Take_Hurt(owner.data.final.damage, owner.gameObject, Attack_Type.yintao_zhadan);
                    }
                }
                continue;
            }
            // No effect appears unless the owner's weapon is a Weapon_Base_Boom with a vfx set.
            // The copy is placed at the blast and then handed to Spawn_Mgr.Retrun with 3f.
            if (owner.Weapon is Weapon_Base_Boom)
            {
                Weapon_Base_Boom weapon_Boom = owner.Weapon as Weapon_Base_Boom;
                if (weapon_Boom.vfx != null)
                {
                    GameObject vfx_Instance = Object.Instantiate(weapon_Boom.vfx);
                    vfx_Instance.transform.position = position;

                    Singleton_Mono<Spawn_Mgr>.Singleton.Retrun(vfx_Instance, 3f, Attack_Type.other);
                }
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
    protected override void On_Skill_Time()
    {

    }

    protected override string Skill_Name()
    {
        string[] strings = this.GetType().Name.Split("_");
        return ((Game.Skill.E_Skill_Name)int.Parse(strings[^1])).ToString();
    }
}
