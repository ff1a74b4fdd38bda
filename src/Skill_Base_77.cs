/*
 * Listens for new bullets from the player's 武器_远程 weapon when it is a shooting weapon. Each bullet
 * that wins a percent roll of the final value has its damage tripled.
 */
using Game;
using Game.Character;
using Game.Equip;
using Game.Skill;
using UnityEngine;

/// <summary>
/// 爆炸伤害
/// </summary>
public class Skill_Base_77 : Skill_Base
{
     protected override void On_Skill_Init()
    {
        Weapon_Base weapon = Singleton_Mono<Character_Mgr>.Singleton.Get_Player_Weapon(E_Equip_Type.武器_远程);
        if (weapon is Weapon_Base_Shoot)
        {
            (weapon as Weapon_Base_Shoot).onBulletInit.AddListener(Skill);
        }
    }

    private void Skill(Weapon_Bullet bullet)
    {
        // The roll happens once, when the bullet is created, not when it hits.
        if(Random.Range(0,100)<data.Set_Data_Final().value)
        {
            // Example: a bullet with damage 10 is set to 30.
            bullet.Set_Damage(bullet.Damage*3);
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
        string[] type_Name_Split = GetType().Name.Split("_");
        return ((E_Skill_Name)int.Parse(type_Name_Split[^1])).ToString();
    }
}
