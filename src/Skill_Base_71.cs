/*
 * On each of the owner's attacks, rolls the final value as a percent chance. On success it fires
 * one extra bullet from the owner's position at the current target.
 */
using Game;
using Game.Character;
using Game.Skill;
using UnityEngine;

/// <summary>
/// 炮弹贴贴
/// </summary>
public class Skill_Base_71 : Skill_Base
{
    /// <summary>
    /// Prefab cloned for each extra shot.
    /// </summary>
    [SerializeField]
    private Weapon_Bullet bullet;
    protected override void On_Skill_Init()
    {
        owner.onAtk.AddListener(Skill);
    }

    private void Skill(Game.Equip.Weapon_Base weapon)
    {
        // Same 0 to 99 roll as the other chance skills, so the value is a percentage.
        if(Random.Range(0,100)<data.Set_Data_Final().value)
        {
            Weapon_Bullet bullet_Instance = Instantiate(bullet);
            bullet_Instance.transform.position=owner.transform.position;
            // Needs owner.input_Cur.Target set at attack time. The bullet aims at its transform
            // and uses the owner's team, player_shoot and a final argument of 1.
            bullet_Instance.Init(owner,owner.input_Cur.Target.transform,owner.data.normal.team,Game.Health.Attack_Type.player_shoot,1);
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
