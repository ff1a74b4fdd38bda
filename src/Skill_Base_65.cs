/*
 * Makes the player dance while every character in the 僵尸 groups is held. Release only succeeds if
 * the owner can enter the Dance state. A coroutine on GameManager then spawns the yingxiang
 * effect, plays BGM and locks each zombie in the Other state. After 3 seconds the player is freed.
 * Zombies are locked again at once and after every second of the countdown, which also catches
 * zombies that appear during the window. Finally zombies return to Idle, the effect is destroyed
 * and background music restarts through Audio_Mgr.
 */
using System.Collections;
using System.Collections.Generic;
using Game;
using Game.Audio;
using Game.Character;
using Game.Skill;
using UnityEngine;

public class Skill_Base_65: Skill_Base
{
    /// <summary>
    /// Prefab cloned beside the player for the length of the effect and destroyed at the end.
    /// </summary>
    public GameObject yingxiang;
    protected override void On_Skill_Init()
    {
        
    }
    protected override bool On_Skill_Release()
    {
        if(owner.State.Switch_State("Dance"))
        {
            // Runs on the GameManager singleton, so its lifetime follows that object rather than
            // this skill component.
            Singleton_Mono<GameManager>.Singleton.StartCoroutine(C_Skill_Script());
            return true;
        }
        return false;
    }
    private IEnumerator C_Skill_Script()
    {
        GameObject yx=Instantiate(yingxiang);
        // Offset from the owner's position by (0.6, 0.2, 0.3) in world space.
        yx.transform.position=owner.transform.position+new Vector3(0.6f,0.2f,0.3f);

        //参数设置
        owner.input_Player.anim.SetBool("Skill",true);
        owner.State.switch_Lock = true;
        owner.Health.enabled=false;
        owner.input_Cur.enabled=false;

        float duration = data.Data_Final.duration;

        owner.Sound.Play_Audio("BGM");

        // The Animator's third child is shown only during the dance. GetChild(2) needs at least
        // three children.
        owner.State.Animator.transform.GetChild(2).gameObject.SetActive(true);

        // Grants the achievement when at least one 僵尸_坤坤 character exists at release.
        if(Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group("僵尸_坤坤").Count>0)
        {
            Singleton_Mono<Achievement_Manager>.Singleton.Get_Achievement("闻鸡起舞");
        }

        //敌人进入休息模式
        foreach (var characters in Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group_All("僵尸"))
        {
            foreach (var character in characters)
            {
                    character.State.Switch_State("Other");
                    character.State.switch_Lock = true;
            }
        }

        // The player stays locked for a fixed 3 seconds, whatever the data duration is.
        yield return new WaitForSeconds(3f);

        //参数设置
        owner.input_Player.anim.SetBool("Skill", false);
        owner.State.switch_Lock = false;
        owner.Health.enabled = true;
        owner.input_Cur.enabled = true;
        owner.State.Animator.transform.GetChild(2).gameObject.SetActive(false);

        owner.State.Switch_State("Idle");
        
        //敌人进入休息模式
        foreach (var characters in Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group_All("僵尸"))
        {
            foreach (var character in characters)
            {
                    character.State.Switch_State("Other");
                    character.State.switch_Lock = true;
            }
        }


        // One pass per whole unit of duration. A duration of 5 runs passes at 5, 4, 3, 2, 1 and 0,
        // which is 6 seconds. Zombies are held about 3 + floor(duration) + 1 seconds in all. A
        // negative duration skips the loop.
        while(duration>=0)
        {
            duration--;
            yield return new WaitForSeconds(1f);

            //敌人进入休息模式
        foreach (var characters in Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group_All("僵尸"))
        {
            foreach (var character in characters)
            {
                    character.State.Switch_State("Other");
                    character.State.switch_Lock = true;
            }
        }
        }
        //敌人复原
        foreach (var characters in Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group_All("僵尸"))
        {
            foreach (var character in characters)
            {
                    character.State.switch_Lock = false;
                    character.State.Switch_State("Idle");
            }
        }
        // The effect instance is removed only after the zombies are released.
        Destroy(yx);

        Singleton_Mono<Audio_Mgr>.Singleton.Play_Audio_BGM();

        //人物复原
        owner.input_Player.anim.SetBool("Skill", false);
        owner.State.Animator.transform.GetChild(2).gameObject.SetActive(false);
        owner.State.switch_Lock = false;
        owner.Health.enabled = true;
        owner.input_Cur.enabled = true;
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
        // For this class the last name segment is 65, parsed and cast to E_Skill_Name.
        return ((E_Skill_Name)int.Parse(type_Name_Split[^1])).ToString();
    }
}
