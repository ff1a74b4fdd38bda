/*
 * Passive skill that hooks bullet creation on the shooting weapons of the tag's spawn prefab and
 * of each character in that tag's group. Every new bullet then has a chance to switch to model 0
 * and deal triple damage.
 */
using Game.Character;
using Game.Skill;
using Game.Spawn;
using UnityEngine;

public class Skill_Base_8 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Character_Base ch;

        Singleton_Mono<Spawn_Mgr>.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out ch);

        Set(ch);

        foreach (Character_Base character in
                 Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(info.tag))
        {
            Set(character);
        }
    }

    private void Set(Character_Base character)
    {
        if (character?.Weapon is Weapon_Base_Shoot)
        {
            Weapon_Base_Shoot shoot = character?.Weapon as Weapon_Base_Shoot;
            // Removing before adding stops repeated calls from stacking the same listener.
            shoot.onBulletInit.RemoveListener(Skill);
            shoot.onBulletInit.AddListener(Skill);
        }
    }

    private void Skill(Weapon_Bullet bullet)
    {
        // The int overload of Range excludes 100, so a value of 25 passes on 25 of 100 rolls.
        if (UnityEngine.Random.Range(0, 100)< data.Set_Data_Final().value)
        {
            bullet.Set_Model(0);
            bullet.Set_Damage(bullet.Damage * 3);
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
        string[] array = GetType().Name.Split("_");
        return $"{(E_Skill_Name)int.Parse(array[^1])}";
    }
}
