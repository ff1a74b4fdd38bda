/*
 * At init, subscribes Skill to the shoot_Real event of each shooting weapon on the info.tag prefab
 * and its group; every shot then damages enemies within two units of the reported point by this
 * skill's final value.
 */
using Game.Character;
using Game.Health;
using Game.Skill;
using Game.Spawn;
using UnityEngine;

public class Skill_Base_19 : Skill_Base
{
    protected override void On_Skill_Init() {
        Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out Character_Base character);   //检测预制体

        if(character?.Weapon is Weapon_Base_Shoot w){
            // Removing before adding keeps a single subscription if init runs more than once.
            w.shoot_Real.RemoveListener(Skill);
            w.shoot_Real.AddListener(Skill);
        }

        foreach (var item_0 in Character_Mgr.Singleton.Get_Character_Group(info.tag))   //挨个设置
        {
            character=item_0;
            
            if(character?.Weapon is Weapon_Base_Shoot w_0){
                w_0.shoot_Real.RemoveListener(Skill);
                w_0.shoot_Real.AddListener(Skill);
            }
        }

    }

    private void Skill(Vector3 owner_point){
        foreach (var col in Physics.OverlapSphere(owner_point,2,1<<6))
        {
            // A hit needs a Character_Base on another team, not owner itself, and an I_Health;
            // team and self checks compare against this skill's owner field.
            if(col.TryGetComponent(out Character_Base character) &&character.data.normal.team != owner.data.normal.team
            && character !=owner && col.TryGetComponent(out I_Health health)){
                health.Take_Hurt(data.Set_Data_Final().value,owner.gameObject,Attack_Type.taiyanhua);
            }
        }
    }

    protected override bool On_Skill_Release() {
        
        return true;
    }

    protected override void On_Skill_Lv_Change_Re_Data() {
        
    }

    protected override void On_Skill_Time()
    {
        
    }

    protected override string Skill_Name() {
        string[] temp=GetType().Name.Split("_");
        return ((E_Skill_Name)int.Parse(temp[temp.Length-1])).ToString();   //通过类名获取配置键
    }
}
