/*
 * Skill state that switches to Idle when its animation ends, unless the asset's state_Lock flag is
 * set. It reads no input, so nothing interrupts it from here.
 */
using Game.Character;
using Game.FSM;
using UnityEngine;

[CreateAssetMenu(fileName = "State_Character_Skill", menuName = "Game/StateMachine/Character/Skill")]
public class State_Character_Skill : State_Character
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
