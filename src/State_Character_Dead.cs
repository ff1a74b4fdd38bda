/*
 * Dead state that goes back to Idle once its animation ends. If state_Lock is set on the asset, it
 * never leaves by itself.
 */
using Game.Character;
using Game.FSM;
using UnityEngine;

[CreateAssetMenu(fileName = "State_Character_Dead", menuName = "Game/StateMachine/Character/Dead")]
public class State_Character_Dead : State_Character
{
    public override void On_Init(State_Machine state, Character_Base owner)
    {
    }

    public override void On_Exit(State_Machine state, Character_Base owner)
    {
    }

    public override void On_Update(State_Machine state, Character_Base owner)
    {
        if (!state.Is_Anim_Done || state_Lock)
            return;
        state.Switch_State("Idle");
    }

    public override void On_FixedUpdate(State_Machine state, Character_Base owner)
    {
    }
}
