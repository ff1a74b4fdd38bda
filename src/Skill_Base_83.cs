/*
 * Passive skill that, on each level change, raises the player's 武器_移动 weapon level by one and
 * passes player_Weapon_Move_Lv to the player's input as its rush level.
 */
using Game.Character;
using Game.Equip;
using Game.Skill;
using UnityEngine;

public class Skill_Base_83 : Skill_Base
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
        // This also runs for level 1 during Init when data loads, so taking the skill already adds
        // one weapon level.
        Singleton_Mono<Character_Mgr>.Singleton.Set_Player_Weapon_Lv(E_Equip_Type.武器_移动,
            Singleton_Mono<Character_Mgr>.Singleton.player_Weapon_Move_Lv + 1);


        (Singleton_Mono<Character_Mgr>.Singleton.Player.input_Cur as Character_Input_Player).Set_RushLv(Singleton_Mono<Character_Mgr>.Singleton.player_Weapon_Move_Lv);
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
