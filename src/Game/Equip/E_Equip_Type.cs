/*
 * Four equipment types: three 武器_ kinds and 护甲.
 */
namespace Game.Equip
{
    public enum E_Equip_Type
    {
        武器_近战,
        武器_远程,
        武器_移动,
        护甲,
    }
}
