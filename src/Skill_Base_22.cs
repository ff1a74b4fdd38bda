/*
 * At init, hooks Skill onto onAtk of the info.tag prefab and each group member, first removing it
 * so repeated init leaves one subscription; each attack may then clear the weapon's attack timer.
 */
using Game;
using Game.Character;
using Game.Equip;
using Game.Skill;
using Game.Spawn;
using UnityEngine;

/// <summary>
/// 观测眼:瞄准次数减少
/// </summary>
public class Skill_Base_22 : Skill_Base
{
    protected override void On_Skill_Init() {
        //添加技能
        Character_Base character;
        Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out character);   //检测预制体
        character.onAtk.RemoveListener(Skill);
        character.onAtk.AddListener(Skill);

        foreach (var item in Character_Mgr.Singleton.Get_Character_Group(info.tag))   //挨个设置
        {
            item.onAtk.RemoveListener(Skill);
            item.onAtk.AddListener(Skill);
        }
    }

    void Skill(Weapon_Base weapon){
        // Random.Range with ints yields 0 to 99, so a final value of 25 succeeds on 25 of 100
        // rolls; 100 or more always clears.
        if(Random.Range(0,100)<data.Set_Data_Final().value) weapon.Clear_Atk_Time();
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
