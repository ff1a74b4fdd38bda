/*
 * Keeps achievement progress in acm_save_data and moves it between the Resources table and the
 * save file. Init_Save has to run before Load_Data: it rebuilds the list from copies of the table
 * rows, and a load only updates rows whose name is already there, taking need_Count and Is_Get
 * from the file. Sprites are never written. Rows keep Icon_ID, and after a load a row without an
 * icon gets one looked up from it.
 */
using System;
using System.Collections.Generic;
using Game.Save;
using UnityEngine;

/// <summary>
/// 成就存档数据 - 写入 SAVE/Achievement.Dat
/// </summary>
[Serializable]
public class ACM_Save_Data
{
    public List<ACM_Data> acm_list = new List<ACM_Data>();
}

/// <summary>
/// 存档管理 - 成就进度的初始化、读取、写入
/// Init_Save 以成就表为底，Load_Data 把存档里的进度按名字合并进来，Save_Data 写回文件
/// </summary>
public class Save_Manager : Singleton_Static<Save_Manager>
{
    #region 属性
    public const string file_Name = "Achievement";
    // Resources 里的成就表 (Achievement_Table 资源的文件名 acm_table)
    public const string path_Table = "acm_table";

    public ACM_Save_Data acm_save_data = new ACM_Save_Data();
    #endregion

    #region 方法
    /// <summary>
    /// 以成就表为默认数据 (复制，表本身不被改动)
    /// </summary>
    public void Init_Save()
    {
        acm_save_data = new ACM_Save_Data();
        Achievement_Table table = Resources.Load<Achievement_Table>(path_Table);
        foreach (ACM_Data data in table.Acm_data_List)
        {
            ACM_Data row = Copy(data);
            // Copy leaves the sprite out, so the table's icon is attached separately.
            row.Icon = data.Icon;
            // 图标以名字存档
            if (string.IsNullOrEmpty(row.Icon_ID) && data.Icon != null) row.Icon_ID = data.Icon.name;
            acm_save_data.acm_list.Add(row);
        }
    }

    /// <summary>
    /// 读取存档：同名成就取存档的进度；图标由 Icon_ID 还原
    /// </summary>
    public void Load_Data()
    {
        ACM_Save_Data saved = null;
        // When nothing loads, the rows keep the table values that Init_Save set.
        if (!Save_Module.Try_Load(file_Name, ref saved)) return;

        foreach (ACM_Data data in saved.acm_list)
        {
            ACM_Data row = acm_save_data.acm_list.Find(a => a.name == data.name);
            // Saved achievements no longer in the table are dropped, and with duplicate names the
            // first row wins.
            if (row == null) continue;
            row.need_Count = data.need_Count;
            row.Is_Get = data.Is_Get;
        }

        foreach (ACM_Data row in acm_save_data.acm_list)
        {
            if (row.Icon == null) row.Icon = Utilities.Get_Sprite(row.Icon_ID);
        }
    }

    /// <summary>
    /// 写入存档 (图标只存 Icon_ID)
    /// </summary>
    public void Save_Data()
    {
        ACM_Save_Data data = new ACM_Save_Data { acm_list = acm_save_data.acm_list.ConvertAll(Copy) };
        Save_Module.Save(file_Name, data, "Save_Manager");
    }

    static ACM_Data Copy(ACM_Data data)
    {
        return new ACM_Data
        {
            name = data.name, descripet = data.descripet, need_Count = data.need_Count,
            Is_Get = data.Is_Get, Icon_ID = data.Icon_ID,
        };
    }
    #endregion
}
