/*
 * Passive skill that listens, from init, to kills by the player's 武器_移动 weapon and heals its owner
 * by the level's value on each kill.
 */
using Game.Character;
using Game.Equip;
using Game.Health;
using Game.Skill;
using UnityEngine;
using UnityEngine.Events;


public class Skill_Base_81 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Singleton_Mono<Character_Mgr>.Singleton.Get_Player_Weapon(E_Equip_Type.武器_移动).onKill
            .AddListener(Skill);
    }

    private void Skill(I_Health deader, Character_Base character)
    {
        // The value is read at each kill, so a later level raises the heal at once.
        owner.Health?.Heal(data.Set_Data_Final().value);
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
