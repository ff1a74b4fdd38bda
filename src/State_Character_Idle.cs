/*
 * Idle state that polls the current input each frame. A non-zero move direction switches to Rush
 * or Walk. Otherwise owner.Move runs, and once Get_Anim_Done(0.1f) holds, attack input with a
 * ready weapon leads to Atk, and failing that, skill input with a ready skill leads to Skill.
 */
using Game.Character;
using Game.FSM;
using UnityEngine;

[CreateAssetMenu(fileName = "State_Character_Idle", menuName = "Game/StateMachine/Character/idle")]
public class State_Character_Idle : State_Character
{
    public override void On_Init(State_Machine state, Character_Base owner)
    {
    }

    public override void On_Exit(State_Machine state, Character_Base owner)
    {
    }

    public override void On_Update(State_Machine state, Character_Base owner)
    {
        if (owner.input_Cur == null)
            return;

        // Player input counts only while it is enabled, and AI input only when the AI has a
        // target. Otherwise move_Dir keeps its previous value.
        if (owner.input_Cur == owner.input_Player && owner.input_Cur.enabled)
        {
            owner.move_Dir = owner.input_Cur.In_Dir;
        }

        if (owner.input_Cur == owner.input_AI)
        {
            if (owner.input_AI?.Target != null)
            {
                owner.move_Dir = owner.input_AI.Target_Dir; // XZ 地面上的方向
            }
        }

        if (owner.move_Dir != Vector2.zero)
        {
            // If the switch fails, the attack and skill checks below still run.
            if (state.Switch_State(owner.input_Cur.In_Rush ? "Rush" : "Walk"))
                return;
        }
        else
        {
            owner.Move();
        }

        if (!state.Get_Anim_Done(0.1f))
            return;

        if (owner.input_Cur.In_Atk && owner.Weapon.Atk_Ready)
        {
            state.Switch_State("Atk");
            return;
        }

        if (owner.Skill_Ready()&& owner.input_Cur.In_Skill)
        {
            state.Switch_State("Skill");
            return;
        }
    }

    public override void On_FixedUpdate(State_Machine state, Character_Base owner)
    {
    }
}
