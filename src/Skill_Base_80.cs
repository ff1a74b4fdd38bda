/*
 * Passive skill that, on each level change, adds a move_Speed modifier to the player's data, named
 * after the skill and equal to the level's value.
 */
using Game.Character;
using Game.Skill;
using Game.Spawn;
using UnityEngine;

public class Skill_Base_80 : Skill_Base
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
        Singleton_Mono<Character_Mgr>.Singleton.Player.data.Add_Data_Modify(new Character_Data_Base()
        {
            name = Skill_Name(),
            move_Speed = data.Set_Data_Final().value
        });
    }

    protected override void On_Skill_Time()
    {
    }

    protected override string Skill_Name()
    {
        // The last part of the class name, here 80, is parsed and cast to E_Skill_Name.
        string[] array = GetType().Name.Split("_");
        return $"{(E_Skill_Name)int.Parse(array[^1])}";
    }
}
