/*
 * Walk state run from Update. Direction comes from enabled player input or from an AI with a
 * target. A zero direction returns to Idle, held rush input hands over to Rush, and otherwise the
 * character moves. Once Get_Anim_Done(0.1f) holds, attack input with a ready weapon switches to
 * Atk.
 */
using Game.Character;
using Game.FSM;
using UnityEngine;

[CreateAssetMenu(fileName = "State_Character_Base_Walk", menuName = "Game/StateMachine/Character/walk")]
public class State_Character_Walk : State_Character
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

        // Checked before Move, so the frame that enters Rush does not also move here.
        if (owner.input_Cur.In_Rush)
        {
            state.Switch_State("Rush");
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

        if (owner.move_Dir != Vector2.zero)
        {
            // Rush was handled above, so this asks for Walk again.
            state.Switch_State(owner.input_Cur.In_Rush ? "Rush":"Walk");
            return;
        }
    }

    public override void On_FixedUpdate(State_Machine state, Character_Base owner)
    {
    }
}
