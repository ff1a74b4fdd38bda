using System.Collections;
using Game.Character;
using Game.Equip;
using Game.Health;
using Game.Skill;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Passive: each kill by the movement weapon grants a move speed boost lasting five seconds.
/// </summary>
public class Skill_Base_82 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Singleton_Mono<Character_Mgr>.Singleton.Get_Player_Weapon(E_Equip_Type.武器_移动).onKill.AddListener(Skill);
    }

    private Coroutine c_Skill;

    private void Skill(I_Health deader, Character_Base character)
    {
        // Runs on GameManager so the timer keeps going even if this component is disabled. A new kill
        // restarts the five seconds instead of leaving the last kill's timer to end the boost early.
        if (c_Skill != null) Singleton_Mono<GameManager>.Singleton.StopCoroutine(c_Skill);
        c_Skill = Singleton_Mono<GameManager>.Singleton.StartCoroutine(C_Skill());
    }

    private IEnumerator C_Skill()
    {
        owner.data.Add_Data_Modify(new Character_Data_Base()
        {
            name = Skill_Name(),
            move_Speed = data.Set_Data_Final().value
        });

        yield return new WaitForSeconds(5f);
        // Removal is by name; only the last kill's timer is still running.
        owner.data.Del_Data_Modify(Skill_Name());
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
        string[] array = GetType().Name.Split("_");
        return $"{(E_Skill_Name)int.Parse(array[^1])}";
    }
}
