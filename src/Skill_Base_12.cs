/*
 * On each skill tick, scans around every character in the info.tag group and hands a damage_Rate
 * modifier named after this skill to each enemy found; init, release and level-change hooks do
 * nothing.
 */
using Game;
using Game.Character;
using Game.Skill;
using UnityEngine;

public class Skill_Base_12 : Skill_Base
{
    protected override void On_Skill_Init() {
        
    }

    protected override bool On_Skill_Release() {
        
        return true;
    }

    protected override void On_Skill_Lv_Change_Re_Data() {
        
    }

    /// <summary>
    /// Each tick, opposing characters on layer 6 within a live plant's damage_Distance get a
    /// damage_Rate modifier.
    /// </summary>
    protected override void On_Skill_Time()
    {
        // Each group member's final damage_Distance is the query radius, so a member with distance
        // 5 checks colliders up to 5 units away.
        foreach (var plant in Character_Mgr.Singleton.Get_Character_Group(info.tag))   //挨个设置
        foreach (var item in Physics.OverlapSphere(plant.transform.position, plant.data.final.damage_Distance, 1<<6))
        {
            // Excludes the plant and same-team characters.
            if(item.TryGetComponent(out Character_Base character) && character.data.normal.team!=plant.data.normal.team
            && character !=plant){
                // Runs once per tick per overlapping plant, so an enemy near two plants receives
                // the modifier call twice.
                character?.data.Add_Data_Modify(new Character_Data_Base(){name=Skill_Name(),
                    damage_Rate=(int)data.Set_Data_Final().value
                },false);
            }
        }
    }

    protected override string Skill_Name() {
        string[] temp=GetType().Name.Split("_");
        return ((E_Skill_Name)int.Parse(temp[temp.Length-1])).ToString();   //通过类名获取配置键
    }
}
