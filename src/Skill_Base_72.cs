/*
 * Raises the player's 武器_近战 weapon level by one, from player_Weapon_Fight_Lv, each time this
 * skill's level changes. Release has no effect.
 */
using Game;
using Game.Character;
using Game.Skill;
using UnityEngine;

public class Skill_Base_72: Skill_Base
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
        // Increments stack: three level changes add three weapon levels.
        Singleton_Mono<Character_Mgr>.Singleton.Set_Player_Weapon_Lv(Game.Equip.E_Equip_Type.武器_近战,Singleton_Mono<Character_Mgr>.Singleton.player_Weapon_Fight_Lv+1);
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
