/*
 * Passive skill that gives its owner timed healing from a health_Heal modifier holding the level's
 * value, then pushes the owner's final heal setting to Health.
 */
using Game.Character;
using Game.Skill;
using UnityEngine;

public class Skill_Base_85 : Skill_Base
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
        // Deleting by name first leaves one modifier for this skill instead of one per level.
        owner.data.Del_Data_Modify(Skill_Name());

        owner.data.Add_Data_Modify(new Character_Data_Base()
        {
            name = Skill_Name(),
            health_Heal = new Vector2(data.Set_Data_Final().value, 1)
        });
        owner.Health.Set_Health_Time_Heal(owner.data.final.health_Heal);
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
