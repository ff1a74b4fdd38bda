/*
 * ScriptableObject base for character states. Each asset holds an animator state name, fade time,
 * speed and lock flag. Subclasses fill in enter, exit, update and fixed-update hooks that take a
 * State_Machine and the character. Init cross-fades the animator to state_Name before On_Init, and
 * Exit only forwards.
 */
using Game.Character;
using Game.FSM;
using UnityEngine;

public abstract class State_Character : ScriptableObject
{
    [SerializeField] protected string state_Name;
    [SerializeField] protected float state_Speed = 1;
    [SerializeField] protected float state_Fade = 0.1f;
    [SerializeField] protected bool state_Lock;

    public abstract void On_Init(State_Machine state, Character_Base owner);
    
    public abstract void On_Exit(State_Machine state, Character_Base owner);

    public abstract void On_Update(State_Machine state, Character_Base owner);

    public abstract void On_FixedUpdate(State_Machine state, Character_Base owner);

    public string State_Name => state_Name;

    public float State_Speed => state_Speed;

    public void Init(State_Machine state, Character_Base owner)
    {
        state.Animator.CrossFade(state_Name, state_Fade);
        On_Init(state, owner);
    }

    public void Exit(State_Machine state, Character_Base owner)
    {
        On_Exit(state, owner);
    }
}
