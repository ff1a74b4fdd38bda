/*
 * On each level change, adds the skill's final value as a damage_Rate modifier, named after the
 * skill, to the player's 武器_近战 weapon. Release has no effect.
 */
using Game;
using Game.Character;
using Game.Skill;
using UnityEngine;

public class Skill_Base_68: Skill_Base
{
    protected override void On_Skill_Init()
    {
        
    }
    protected override bool On_Skill_Release()
    {
        // Returns true with no effect; this skill acts only through its level change hook.
        return true;
    }
    protected override void On_Skill_Lv_Change_Re_Data()
    {
        
        Singleton_Mono<Character_Mgr>.Singleton.Get_Player_Weapon(Game.Equip.E_Equip_Type.武器_近战).Data.Add_Data_Modify(new Character_Data_Base()
        {
            name=Skill_Name(),
            damage_Rate=data.Set_Data_Final().value
        },false);
        // Set_Player_data runs only when 武器_近战 is equipped, so the change reaches the player at
        // once only for the weapon in hand.
        if(Singleton_Mono<Character_Mgr>.Singleton.Player_Weapon_Type==Game.Equip.E_Equip_Type.武器_近战)
        {
            Singleton_Mono<Character_Mgr>.Singleton.Get_Player_Weapon(Game.Equip.E_Equip_Type.武器_近战).Set_Player_data();
        }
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
