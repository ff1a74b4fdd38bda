/*
 * Four missile type values, FLLOW through BULLET, numbered zero to three.
 */
namespace Game.Character
{
    public enum E_Missile_Type
    {
        FLLOW,
        DIR,
        DROP,
        BULLET
    }
}
