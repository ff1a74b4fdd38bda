/*
 * State that only plays its animation: the inherited Init cross-fades to state_Name, and all four
 * hooks are empty, so it never switches state by itself.
 */
using Game.Character;
using Game.FSM;
using UnityEngine;

[CreateAssetMenu(fileName = "State_Character_Base", menuName = "Game/StateMachine/Character/base")]
public class State_Character_Base : State_Character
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
    }
}
