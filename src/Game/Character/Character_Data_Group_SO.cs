/*
 * Builds and maintains an ordered list of character stat records from rows of text cells. Add_Data
 * turns one row into a Character_Data_Base and either replaces the stored entry with the same name
 * or appends it. Sort_Data then drops every entry whose name is not in the given name list and
 * swaps the rest into that list's order. On_Import_Data_Done gathers the current names in list
 * order.
 */
using Game;
using Game.Character;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Character
{
    /// <summary>
    /// 角色數據群非易失性
    /// </summary>
    [CreateAssetMenu(fileName = "Character_Data_Group", menuName = "Game/Character/Data_Group")]
    public class Character_Data_Group_SO : Game_Data_Group_SO<Character_Data_Base>
    {
        /// <summary>
        /// 無數據加入 有數據更新
        /// </summary>
        protected override void Add_Data(string[] data_Row_Cell)
        {

            // Fixed column layout: cell 0 is the name, 1 move speed, 3 to 8 the damage fields, 11
            // health, 14 team and 15 lv. Cells 2, 9, 10, 12 and 13 are never read. float.Parse and
            // int.Parse use the current culture and throw on text that is not a number.
            float _move_Speed = float.Parse(data_Row_Cell[1]);
            float _damage = float.Parse(data_Row_Cell[3]);
            float _damage_Rate = float.Parse(data_Row_Cell[4]);
            float _damage_Distance = float.Parse(data_Row_Cell[5]);
            float _damage_Range = float.Parse(data_Row_Cell[6]);
            // Parsed as a float but truncated by the int cast below before it is stored, so a cell
            // of "2.7" yields a count of 2.
            float _damage_Count = float.Parse(data_Row_Cell[7]);
            float _damage_Bullet_Speed = float.Parse(data_Row_Cell[8]);
            float _health = float.Parse(data_Row_Cell[11]);
            int team = int.Parse(data_Row_Cell[14]);
            int lv = int.Parse(data_Row_Cell[15]);
            Character_Data_Base data = new Character_Data_Base()
            {
                name = data_Row_Cell[0],
                damage = _damage,
                damage_Rate = _damage_Rate,
                damage_Distance = _damage_Distance,
                damage_Range = _damage_Range,
                damage_Count = (int)_damage_Count,
                damage_Bullet_Speed = _damage_Bullet_Speed,
                health = _health,
                move_Speed = _move_Speed,
                team = team,
                lv = lv
            };

            // Name is the key: when several entries share a name, FindIndex finds only the first,
            // and only that one is overwritten.
            int i = data_List.FindIndex(i => i.name == data.name);
            if (i >= 0)
            {
                data_List[i] = data;
            }
            else
            {
                data_List.Add(data);
            }
        }

        /// <summary>
        /// 排序資料
        /// </summary>
        protected override void Sort_Data(List<string> data_List_Name)
        {
            // Entries are collected first and removed afterwards, because removing from data_List
            // inside the foreach would throw InvalidOperationException.
            List<Character_Data_Base> erase_List = new List<Character_Data_Base>();
            foreach (Character_Data_Base i in data_List)
            {
                if (data_List_Name.FindIndex(i_Name => i_Name == i.name) < 0)
                {
                    erase_List.Add(i);
                }
            }
            for (int i = 0; i < erase_List.Count; i++)
            {
                data_List.Remove(erase_List[i]);
            }


            // Each slot is fixed in turn by swapping the wanted entry into it. For example, with
            // [B, A, C] and names [A, B, C], slot 0 holds B, A is found at index 1 and swapped,
            // giving [A, B, C]. The names list must have at least as many items as data_List, or
            // the indexer throws.
            for (int i = 0; i < data_List.Count; i++)
            {
                if (data_List[i].name != data_List_Name[i])
                {
                    int i_New = data_List.FindIndex(i_Data => i_Data.name == data_List_Name[i]);
                    data_List.Try_Swap(i, i_New);
                }
            }
        }

        protected override void On_Import_Data_Done()
        {
            Gen_Character_List_Name_Enum();
        }

        /// <summary>
        /// 角色 名稱clide
        /// </summary>
        private void Gen_Character_List_Name_Enum()
        {
            // Names are gathered in the same order as data_List.
            List<string> list_Name = new List<string>();
            foreach (Character_Data_Base i in data_List)
            {
                list_Name.Add(i.name);
            }
        }
    }
}
