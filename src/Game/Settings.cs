/*
 * Static settings holder. Load reads the "Settings" file into data, then applies audio, frame rate
 * and resolution in that order, and Save writes data back under a saver name.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 持久化设置 - 游戏设置读取 & 写入
    /// </summary>
    public class Settings : Singleton_Static<Settings>
    {
        /// <summary>
        /// Replaced wholesale by Load when a file exists, and written out by Save.
        /// </summary>
        public static Setting_Data data = new Setting_Data();
        public static void Load()
        {

            //? 数据文件载入
            bool loaded = Game.Save.Save_Module.Try_Load("Settings", ref data);

            //? 设置音频
            Set_Audio();

            //? 设置最大帧数(首次启动取上限)
            Set_FPS(loaded ? data.FPS_Cur : data.FPS_Range.y);

            //? 设置分辨率
            Set_Resolution(data.Device_Resolution_Cur);
        }
        public static void Save(string saver)
        {
            Game.Save.Save_Module.Save("Settings", data, "Settings_FROM_" + saver);
        }

        #region 设置音频 & UI & 分辨率 & 帧数

        /// <summary>
        /// 设置音频
        /// </summary>
        public static void Set_Audio()
        {


        }
        /// <summary>
        /// 设置帧数
        /// </summary>
        public static void Set_FPS(int max_FPS)
        {
            // The value is stored and applied as given, without clamping to FPS_Range.
            data.FPS_Cur = max_FPS;
            Application.targetFrameRate = data.FPS_Cur;
        }
        /// <summary>
        /// 设置分辨率
        /// </summary>
        public static void Set_Resolution(Vector2Int resolution, bool fullScreen = true)
        {
            data.Device_Resolution_Cur = resolution;
            // Fullscreen unless the caller passes false.
            Screen.SetResolution(resolution.x, resolution.y, fullScreen);
        }

        #endregion 设置音频 & UI & 分辨率 & 帧数
    }
}
