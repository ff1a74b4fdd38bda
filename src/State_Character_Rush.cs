/*
 * Rush state that does its work in FixedUpdate. It takes the direction from enabled player input
 * or from an AI with a target, returns to Idle on a zero direction, and otherwise moves the
 * character. Once Get_Anim_Done(0.1f) holds, it switches to Atk on attack input with a ready
 * weapon, or else picks Rush or Walk again from the rush input.
 */
using Game.Character;
using Game.FSM;
using UnityEngine;

[CreateAssetMenu(fileName = "State_Character_Rush", menuName = "Game/StateMachine/Character/rush")]
public class State_Character_Rush : State_Character
{
    public override void On_Init(State_Machine state, Character_Base owner)
    {
    }

    public override void On_Exit(State_Machine state, Character_Base owner)
    {
    }

    public override void On_Update(State_Machine state, Character_Base owner)
    {
    }

    public override void On_FixedUpdate(State_Machine state, Character_Base owner)
    {
        if (owner.input_Cur == null)
            return;
        if (owner.input_Cur == owner.input_Player && owner.input_Cur.enabled)
        {
            owner.move_Dir = owner.input_Cur.In_Dir;
        }

        if (owner.input_Cur == owner.input_AI)
        {
            if (owner.input_AI.Target != null)
            {
                owner.move_Dir = owner.input_AI.Target_Dir; // XZ 地面上的方向
            }
        }

        if (owner.move_Dir == Vector2.zero)
        {
            state.Switch_State("Idle");
            return;
        }

        owner.Move();

        if (!state.Get_Anim_Done(0.1f))
            return;

        if (owner.input_Cur.In_Atk && owner.Weapon.Atk_Ready)
        {
            state.Switch_State("Atk");
            return;
        }

        // The zero check above means this branch is always taken when reached.
        if (owner.move_Dir != Vector2.zero)
        {
            state.Switch_State(owner.input_Cur.In_Rush ? "Rush" : "Walk");
            return;
        }
    }
}
