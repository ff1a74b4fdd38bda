using TMPro;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// The key hint on a card: shows its key in the TMP text under it.
    /// </summary>
    public class UI_Keycode : MonoBehaviour
    {
        [SerializeField] private string key;

        private void Start()
        {
            var text = GetComponentInChildren<TMP_Text>(true);
            if (text != null) text.text = key;
        }
    }
}
