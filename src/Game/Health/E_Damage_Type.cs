/*
 * Two damage types, FIGHT and SHOOT.
 */
namespace Game.Health
{
    public enum E_Damage_Type
    {
        FIGHT,
        SHOOT,
    }
}
