/*
 * Serializable record for one achievement: its name, descripet text, icon, remaining need_Count
 * and whether it is earned.
 */
using System;
using UnityEngine;
[Serializable]
public class ACM_Data
{
  public string name;
  public string descripet;
  public Sprite Icon;
  public int need_Count;
  public bool Is_Get;
  public string Icon_ID;
}
