/*
 * Names the day and night phases; End equals their count.
 */
namespace Game.Light
{
    public enum E_Game_Time_Type
    {
        Sun = 0,
        Moon = 1,

        End = 2
    }
}
