/*
 * Passive skill that, on every level change, adds a damage modifier to the player's 武器_远程 weapon
 * data, named after the skill and equal to the level's value.
 */
using Game.Character;
using Game.Equip;
using Game.Skill;
using UnityEngine;

public class Skill_Base_84 : Skill_Base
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
        // The local hides the field, so the skill's own data is reached as this.data.
        Character_Data_Base data = new Character_Data_Base()
        {
            name = Skill_Name(),
            damage = this.data.Set_Data_Final().value
        };

        Weapon_Base weapon = Singleton_Mono<Character_Mgr>.Singleton.Get_Player_Weapon(E_Equip_Type.武器_远程);
        weapon.Data.Add_Data_Modify(data);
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
