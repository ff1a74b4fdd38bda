using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// What UI_Module.Show_Info shows: a title, the text, an icon, the popup kind and side.
    /// </summary>
    public class UI_Info_Data
    {
        public string title;
        public string info;
        public Sprite sprite;
        public E_UI_Info_Type type;
        public E_UI_Info_Pos pos;
    }
}
