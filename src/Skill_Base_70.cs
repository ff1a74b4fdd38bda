/*
 * On each of the owner's attacks, rolls a chance equal to the final value in percent. On success
 * it calls Clear_Atk_Time on the attacking weapon.
 */
using Game;
using Game.Character;
using Game.Skill;
using UnityEngine;

public class Skill_Base_70: Skill_Base
{
    protected override void On_Skill_Init()
    {
        // Subscribed once at init. The roll reads the final value on every attack, so level
        // changes apply without resubscribing.
        owner.onAtk.AddListener(Skill);
        
    }

    private void Skill(Game.Equip.Weapon_Base weapon)
    {
        // Random.Range(0,100) yields 0 to 99, so a value of 25 passes on 25 of 100 rolls. A value
        // of 100 or more always passes, and 0 or less never does.
        if(Random.Range(0,100)<data.Set_Data_Final().value)
        {
            weapon.Clear_Atk_Time();
        }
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
