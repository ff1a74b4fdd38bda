/*
 * Subscribes to hits of the player's 武器_远程 weapon when it is a shooting weapon. Each hit rolls the
 * final value as a percent. On success the hit character's speed is cut by half of its final move
 * speed for 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using Game;
using Game.Character;
using Game.Equip;
using Game.Health;
using Game.Skill;
using UnityEngine;

/// <summary>
/// 冰冻
/// </summary>
public class Skill_Base_76 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Weapon_Base weapon = Singleton_Mono<Character_Mgr>.Singleton.Get_Player_Weapon(E_Equip_Type.武器_远程);
        // Only a Weapon_Base_Shoot exposes onHit. Any other weapon type, or none, leaves the skill
        // inert.
        if (weapon is Weapon_Base_Shoot)
        {
            (weapon as Weapon_Base_Shoot).onHit.AddListener(Skill);
        }
    }

    private void Skill(I_Health health)
    {
        Character_Base target;
        // The roll is checked first, so health.Owner is read only after a successful roll, and it
        // must be non-null then.
        if(Random.Range(0,100)<data.Set_Data_Final().value&&health.Owner.TryGetComponent<Character_Base>(out target))
        {Singleton_Mono<GameManager>.Singleton.StartCoroutine(C_Skill(target));}
    }

    private IEnumerator C_Skill(Character_Base target)
    {
        // Example: a final speed of 6 gives -3. This uses the already modified final speed, and
        // the modifier is removed by name after 5 seconds.
        target.data.Add_Data_Modify(new Character_Data_Base()
        {
            name = Skill_Name(),
            move_Speed = -target.data.final.move_Speed / 2,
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
