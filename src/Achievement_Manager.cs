/*
 * Singleton that owns the achievement records taken from Save_Manager's save data. It indexes them
 * by name in acm_dict. Get_Achievement grants a record outright, and Add_Achievement lowers its
 * need_Count until it reaches zero. Both then call Save_Manager.Save_Data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单例 | 管理器等
/// 成就管理
/// 成就获取跟显示
/// 成就存储
/// 统一存储跟业务逻辑
/// 业务逻辑需将方法开放给合适位置
/// </summary>
public class Achievement_Manager : Singleton_Mono<Achievement_Manager>
{
  public List<ACM_Data> acm_list;
  public Dictionary<string, ACM_Data> acm_dict;

  protected override void On_Awake()
  {
    Init_achievement();

  }
  /// <summary>
  /// 加载存档的数据并初始化
  /// </summary>
  public void Init_achievement()
  {
    acm_list = new List<ACM_Data>();
    acm_dict = new Dictionary<string, ACM_Data>();
    // Replaces the fresh list with the save's list. The dictionary then holds the same ACM_Data
    // objects as the save, so changes made through acm_dict are saved without copying.
    acm_list = Save_Manager.Instance.acm_save_data.acm_list;
    foreach (ACM_Data data in acm_list)
    {
      // Dictionary.Add throws if two saved records share a name.
      acm_dict.Add(data.name, data);
    }
    
  }
  /// <summary>
  /// 直接获得特定值
  /// </summary>
  public void Get_Achievement(string acm_name)
  {
    // With no records loaded, nothing is granted and nothing is saved.
    if (acm_dict != null && acm_dict.Count > 0)
    {
      if ((acm_dict!= null) && acm_dict.TryGetValue(acm_name, out ACM_Data data))
      {
        if (data.Is_Get)
        {
          return;
        }
        else
        {
          data.Is_Get = true;
          Complete_acm();
        }
      }
      // Saves whenever the name was not already earned, including names that are not found.
      Save_Manager.Instance.Save_Data();
    }

  }
  /// <summary>
  /// 指定特定值进行运算
  /// </summary>
  public void Add_Achievement(string acm_name, int Count)
  {
    if (acm_dict != null && acm_dict.Count > 0)
    {
      
      if ((acm_dict != null) && acm_dict.TryGetValue(acm_name, out ACM_Data data))
      {
        if (data.Is_Get)
        {
          return;
        }
        else if (data.need_Count - Count <= 0) 
        {
          data.need_Count = 0;
          data.Is_Get = true;
          Complete_acm();

        }
        else
        {
          data.need_Count -= Count;
        }
        // Saves only when the name exists in acm_dict.
        Save_Manager.Instance.Save_Data();
      }
    }
  }
  /// <summary>
  /// 同步存档数据
  /// </summary>
  public void Complete_acm()
  {
    if (Save_Manager.Instance.acm_save_data == null)
    {
       Debug.Log("bug1");
    }
    if (Save_Manager.Instance.acm_save_data.acm_list == null)
    {
      Debug.Log("bug2");
    }
    Save_Manager.Instance.acm_save_data.acm_list = acm_list;
  }
  private void Start()
  {
    
  }
  private void Awake() { }
}
