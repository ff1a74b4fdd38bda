/*
 * Attack state that does nothing until its animation is done, then switches to Idle.
 */
using Game.Character;
using Game.FSM;
using UnityEngine;

[CreateAssetMenu(fileName = "State_Character_Atk", menuName = "Game/StateMachine/Character/Atk")]
public class State_Character_Atk : State_Character
{
    [SerializeField] private bool look_Target;

    public override void On_Init(State_Machine state, Character_Base owner)
    {
    }

    public override void On_Exit(State_Machine state, Character_Base owner)
    {
    }

    public override void On_Update(State_Machine state, Character_Base owner)
    {
        // This state reads no input, so movement and new attacks wait until the animation ends and
        // Idle takes over.
        if (!state.Is_Anim_Done)
            return;
        state.Switch_State("Idle");
    }

    public override void On_FixedUpdate(State_Machine state, Character_Base owner)
    {


    }
}
