/*
 * Three state kinds: MOVE, CONTROL and ATK.
 */
namespace Game.FSM
{
    public enum State_Type
    {
        MOVE,
        CONTROL,
        ATK,
    }
}
