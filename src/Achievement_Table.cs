/*
 * Editor-creatable asset that stores a list of ACM_Data records.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "acm_table", menuName = "Game/acm_table")]
public class Achievement_Table : ScriptableObject
{
  public List<ACM_Data> Acm_data_List;
}
