/*
 * Passive skill that, on each level change, adds a health modifier with the level's value to the
 * spawn prefab for info.tag and to each character already in that tag's group.
 */
using Game.Character;
using Game.Equip;
using Game.Skill;
using Game.Spawn;
using UnityEngine;

public class Skill_Base_9 : Skill_Base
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
        if (Singleton_Mono<Spawn_Mgr>.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out Character_Base ch))
        {
            ch.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = Skill_Name(),
                health = (int)data.Data_Final.value,
            });
        }

        foreach (Character_Base character in Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(info.tag))
        {
            character?.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = Skill_Name(),
                health = (int)data.Data_Final.value
            });
        }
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
