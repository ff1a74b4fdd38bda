/*
 * Interface for states: Init takes an I_State_Parent, with Enter, Exit, Update and FixedUpdate
 * hooks.
 */
namespace Game.FSM
{
    /// <summary>
    /// Role:状态接口
    /// </summary>
    public interface I_State
    {
        void Init(I_State_Parent parent);
        void Enter();
        void Exit();
        void Update();
        void FixedUpdate();
    }
}
