using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// The key hint on a card (Skill_UI_Slot shows or hides it).
    /// </summary>
    public class UI_Keycode : MonoBehaviour
    {
    }
}
