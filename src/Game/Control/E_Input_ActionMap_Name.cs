/*
 * Input action map names, Game and UI.
 */
namespace Game.Control
{
    public enum E_Input_ActionMap_Name
    {
        Game,
        UI
    }
}
