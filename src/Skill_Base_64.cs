/*
 * Turns the player into a timed ride. On release it remembers the current weapon, switches to the
 * 武器_移动 slot and starts a coroutine. The coroutine plays an engine sound on repeat, plus the rush
 * animation at level 2, for the skill's duration. It then puts the earlier weapon back.
 * On_Skill_Release must run before the coroutine ends, because it fills curweapon. Level changes
 * above 1 raise the movement weapon level and the player's rush level.
 */
using System.Collections;
using System.Collections.Generic;
using Game;
using Game.Character;
using Game.Equip;
using Game.Skill;
using UnityEngine;

public class Skill_Base_64 : Skill_Base
{
    /// <summary>
    /// Weapon type the player held before the skill. The coroutine puts it back when it finishes.
    /// </summary>
    Game.Equip.E_Equip_Type curweapon;
    protected override void On_Skill_Init()
    {
        
    }
    protected override bool On_Skill_Release()
    {
        curweapon = Singleton_Mono<Character_Mgr>.Singleton.Player_Weapon_Type;
        Singleton_Mono<Character_Mgr>.Singleton.Change_weapon(E_Equip_Type.武器_移动);
        // Started on this component, so the restore steps at the end only run if this object stays
        // active for the whole duration.
        StartCoroutine(C_Skill_Script());
        return true;
    }
    private IEnumerator C_Skill_Script()
    {
        owner.Health.enabled=false;

        //播放动画
        owner.input_Player.anim.SetBool("Skill", true);

        //技能时长
        float skill_Duration = data.Data_Final.duration;

        //播放音效
        float audio_Duration;
        if (lv_Cur < 2)
            owner.Sound.Play_Audio("Car",out audio_Duration);
        else
            owner.Sound.Play_Audio("Rider",out audio_Duration);

        //冲刺加race
        if(lv_Cur==2)
        ((Character_Input_Player)owner.input_Cur).anim.SetBool("IsRush",true);



        // Time left on the current clip. Example: a 1.5 s clip in a 5 s skill replays each time
        // this drops to 0.2 s or less, about every 1.3 s. It stops replaying once the skill's
        // remaining time is no longer above the clip length.
        float audio_Duration_Cur = audio_Duration;


        while (skill_Duration >= 0)
        {
            yield return null;

            //技能计时
            skill_Duration -= Time.deltaTime;


            //音频持续时间
            audio_Duration_Cur -= Time.deltaTime;
            // audio_Duration is refreshed by each replay, so a different clip length changes both
            // the replay interval and this cutoff.
            if (audio_Duration < skill_Duration)
                if (audio_Duration_Cur <= 0.2f)
                {
                    audio_Duration_Cur = audio_Duration;

                    //播放音效
                    if (lv_Cur < 2)
                        owner.Sound?.Play_Audio("Car",out audio_Duration);
                    else
                        owner.Sound?.Play_Audio("Rider",out audio_Duration);

                }
        }
        
        //从冲刺复原
        if(lv_Cur==2)
        ((Character_Input_Player)owner.input_Cur).anim.SetBool("IsRush",false);

        //角色复原
        owner.State.switch_Lock = false;
        owner.input_Player.anim.SetBool("Skill", false);
        // The lock is cleared before the Idle switch, the same order the other skills here use
        // when they restore a character.
        owner.State.Switch_State("Idle");
        owner.Health.enabled=true;
        owner.input_Cur.enabled=true;
        Singleton_Mono<Character_Mgr>.Singleton.Change_weapon(curweapon);
    }
    protected override void On_Skill_Lv_Change_Re_Data()
    {
        // Each call while lv_Cur is above 1 adds one more movement weapon level and passes the new
        // level on as the rush level. Two such calls therefore add two levels.
        if (lv_Cur > 1)
        {
            Singleton_Mono<Character_Mgr>.Singleton.Set_Player_Weapon_Lv(E_Equip_Type.武器_移动, Singleton_Mono<Character_Mgr>.Singleton.player_Weapon_Move_Lv + 1);
            (Singleton_Mono<Character_Mgr>.Singleton.Player.input_Cur as Character_Input_Player).Set_RushLv(Singleton_Mono<Character_Mgr>.Singleton.player_Weapon_Move_Lv);
        }
    }
    protected override void On_Skill_Time()
    {
        
    }
    protected override string Skill_Name()
    {
        // The number after the last underscore of the class name, here 64, is cast to
        // E_Skill_Name. If a rename leaves no number at the end, int.Parse throws.
        string[] type_Name_Split = GetType().Name.Split("_");
        return ((E_Skill_Name)int.Parse(type_Name_Split[^1])).ToString();
    }
}
