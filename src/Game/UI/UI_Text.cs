using TMPro;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// A text widget over a TMP text (its own, or the first one under it).
    /// </summary>
    public class UI_Text : MonoBehaviour
    {
        [SerializeField] private TMP_Text text;

        /// <summary>
        /// A missing value (e.g. Item_Mgr not ready) shows 0; whole rounds a number to an integer.
        /// </summary>
        public void Set_Text(object value, bool whole = false)
        {
            if (text == null) text = GetComponentInChildren<TMP_Text>(true);
            if (text == null) return;

            if (value == null) value = 0;
            if (whole && value is float f) value = Mathf.RoundToInt(f);
            text.text = value.ToString();
        }
    }
}
