/*
 * Serializable settings that Settings saves and loads as JSON. Version and the resolution list are
 * read live from Application and Screen rather than stored.
 */
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class Setting_Data
    {
        public bool Device_mobie = false;

        public string Version => Application.version;

        public Resolution[] Device_Resolution_All => Screen.resolutions;

        /// <summary>
        /// The initializer records the screen size at the time the object is built.
        /// </summary>
        public Vector2Int Device_Resolution_Cur = new Vector2Int(Screen.width, Screen.height);

        public float UI_Fade_DurationTime = 0.5f;
        public int FPS_Cur = 30;
        public readonly Vector2Int FPS_Range = new Vector2Int(30, 240);
        [Range(0f, 1f)] public float Audio_Volume_BGM = 1;
        [Range(0f, 1f)] public float Audio_Volume_SFX = 1;
    }
}
