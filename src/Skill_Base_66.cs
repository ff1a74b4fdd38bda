/*
 * Performs a 0.7 second slide. Release needs the owner to enter the Slide state. A coroutine on
 * GameManager then locks the state, adds a +4 move-speed modifier named after the skill and moves
 * the owner on each physics step. On some frames it kills weak enemies close by. At the end the
 * modifier is removed by the same name and the owner returns to Idle.
 */
using System.Collections;
using System.Collections.Generic;
using Game;
using Game.Character;
using Game.Health;
using Game.Skill;
using UnityEngine;

/// <summary>
/// 旋滑移动
/// </summary>
public class Skill_Base_66 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        
    }
    protected override bool On_Skill_Release()
    {
        if(owner.State.Switch_State("Slide")){
            Singleton_Mono<GameManager>.Singleton.StartCoroutine(C_Skill_Script());
            return true;
        }
        return false;
    }
    private IEnumerator C_Skill_Script()
    {
        // Called before the loop reads data.Data_Final.value as damage.
        data.Set_Data_Final();
        //参数设置
        owner.input_Player.anim.SetBool("Skill",true);
        owner.State.switch_Lock = true;

        // The name is the key later passed to Del_Data_Modify. Both must match or the +4 speed
        // stays.
        owner.data.Add_Data_Modify(new Character_Data_Base()
        {
            name=Skill_Name(),
            move_Speed=4
        },false);

        float duration = 0.7f;
        while (duration>=0)
        {
            owner.Move();
            // Checks run only on physics steps whose frame count is a multiple of 7, not on every
            // step.
            if(Time.frameCount%7==0)
            {
                Collider[] colliders = Physics.OverlapSphere(owner.transform.position,0.5f, 1<<6);
                // More than one collider is required, so a sphere holding a single collider is
                // never checked.
                if(colliders.Length > 1)
                {
                    foreach (var item in colliders)
                    {
                        // Only enemies on another team whose final lv is below 1 qualify. Each is
                        // switched to Dead and then given the skill value as damage.
                        if(item.TryGetComponent<Character_Base>(out var character)
                        && character.data.normal.team!=owner.data.normal.team
                        &&character!=owner
                        &&item.TryGetComponent<I_Health>(out var health)
                        &&character.data.final.lv<1)
                        {
                            character.State.Switch_State("Dead");
                            health.Take_Hurt(data.Data_Final.value,owner.gameObject,Attack_Type.skill_hauchan);
                        }
                    }
                }
            }
            duration -= Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }

        //人物复原
        owner.data.Del_Data_Modify(Skill_Name());
        owner.input_Player.anim.SetBool("Skill", false);
        owner.State.switch_Lock = false;
        owner.State.Switch_State("Idle");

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
