/*
 * Static registry of I_Save objects plus JSON file helpers. Save_All and Load_All call every
 * registered saver in registration order. Save writes indented JSON to a .Dat file in the SAVE
 * folder under persistentDataPath, led by a comment line naming the saver. Try_Load reads such a
 * file back into the passed reference.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Game.Save
{
    /// <summary>
    /// 单例模式 - 新建的时候 -> 预设多个文件字段
    /// </summary>
    public class Save_Module : Singleton_Static<Save_Module>
    {
        /// <summary>
        /// Add_Save does not check for duplicates, so an object added twice is saved twice.
        /// </summary>
        private static List<I_Save> save_List = new List<I_Save>();

        public static readonly string path_Save_File_Folder = Application.persistentDataPath + "/SAVE/";
        public static readonly string Save_File_Suffix = ".Dat";


        //> 事件

		/// <summary>
		/// 事件枚举
		/// </summary>
		[Event_Enum]
		public enum E_Event_Name_Save
		{
			Save_Data_Write,
			Save_Data_Delet,

		}

		//> 文件路径
		public static string File_Path(string file_Name)
        {
	        // For example, "Settings" gives <persistentDataPath>/SAVE/Settings.Dat.
	        return path_Save_File_Folder + file_Name + Save_File_Suffix;
        }
        
        
        
        public Save_Module()
        {
	        // Removing before adding keeps a single subscription if this constructor runs again.
	        Event_Module.Del(E_Event_Name.Game_End.ToString(),Save_All);
	        Event_Module.Add(E_Event_Name.Game_End.ToString(),Save_All);
        }
        
        public static void Sort()
        {
           
        }


        public static void Add_Save(I_Save i_Save)
        {
            save_List.Add(i_Save);
        }

        void On_Game_New(int saveIndex)
        {


        }
        void On_Game_End(int index)
        {
        }

        public static void Save_All()
        {
            foreach (var save in save_List)
            {
                save.Save();
            }
        }
        public static void Load_All()
        {
            foreach (var save in save_List)
            {
                save.Load();
            }
        }



        //~Save

        public static void Save<T>(string file_Name, T data, string saver_Name)
        {
            //! 获取路径
			string filePath = File_Path(file_Name);
            Debug.Log("SAVE_FILE_USER_[" + saver_Name + "]\n" + filePath);

            // The write event is raised before the file is written.
            Event_Module.Cal(E_Event_Name.Save_Data_Write.ToString());


            //! 转换为JSON
            string json = JsonConvert.SerializeObject(data, Formatting.Indented);
            // The first line records the saver's name ahead of the JSON body.
            json = "//SAVER_NAME_[" + saver_Name + "]\n" + json;

            //! 判断文件是否存在，没有则新建
            if (!File.Exists(filePath)) { Directory.CreateDirectory(path_Save_File_Folder); }


            //! 写入文件
            File.WriteAllText(filePath, json);
        }


        /// <summary>
        /// When the file is missing, data is left unchanged and false is returned; otherwise data
        /// is replaced by the deserialized content.
        /// </summary>
        public static bool Try_Load<T>(string file_Name, ref T data)
        {
			string filePath = File_Path(file_Name);

            //! 判断文件是否存在
            if (!File.Exists(filePath))
            {
                Debug.Log("SAVE_LOAD_NULL_" + file_Name);
                return false;
            }

            //! 获取存储数据
            data = JsonConvert.DeserializeObject<T>(File.ReadAllText(filePath));

            return true;
        }

    }
}
