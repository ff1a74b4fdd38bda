/*
 * Hooks the shooting weapons of characters tagged info.tag, covering both the prefab from
 * Spawn_Mgr and the characters already in that group. Their bullets get model 1. Each hit counts
 * toward the 融化反应 achievement and slows the hit character by 30% of its normal move speed for 5
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using Game;
using Game.Character;
using Game.Equip;
using Game.Health;
using Game.Skill;
using Game.Spawn;
using UnityEngine;

/// <summary>
/// 融化反应
/// </summary>
public class Skill_Base_7 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Character_Base character = null;
        // TryGetComponent leaves character null when the prefab has no Character_Base. Set
        // tolerates that through its ?. checks.
        Singleton_Mono<Spawn_Mgr>.Singleton.Get_Prefab_Real(info.tag).TryGetComponent<Character_Base>(out character);
        Set(character);
        foreach (var item in Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(info.tag))
        {
            Set(item);
        }
    }

    private void Set(Character_Base character)
    {
        // Removing before adding keeps one listener per weapon even if init runs again for the
        // same weapon.
        if (character?.Weapon is Weapon_Base_Shoot)
        {
            (character?.Weapon as Weapon_Base_Shoot).onBulletInit.RemoveListener(Set_Model);
            (character?.Weapon as Weapon_Base_Shoot).onBulletInit.AddListener(Set_Model);


            (character?.Weapon as Weapon_Base_Shoot).onHit.RemoveListener(Skill);
            (character?.Weapon as Weapon_Base_Shoot).onHit.AddListener(Skill);
        }
    }

    private void Set_Model(Weapon_Bullet bullet)
    {
        bullet.Set_Model(1);
    }

    private void Skill(I_Health health)
    {
        // The achievement counts every hit, including hits whose owner has no Character_Base.
        Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement("融化反应",1);
        Character_Base target;
        if (health.Owner != null && health.Owner.TryGetComponent<Character_Base>(out target))
        {
            Singleton_Mono<GameManager>.Singleton.StartCoroutine(C_Skill(target));
        }
    }

    private IEnumerator C_Skill(Character_Base target)
    {
        // Example: a normal speed of 5 gives a -1.5 modifier. It uses normal, not final, speed and
        // is removed by name after 5 seconds.
        target.data.Add_Data_Modify(new Character_Data_Base()
        {
            name = Skill_Name(),
            move_Speed = -target.data.normal.move_Speed * 0.3f,
        },false);
        yield return new WaitForSeconds(5);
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

    protected override string Skill_Name()
    {
        string[] type_Name_Split = GetType().Name.Split("_");
        return ((E_Skill_Name)int.Parse(type_Name_Split[^1])).ToString();
    }
}
