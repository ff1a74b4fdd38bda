/*
 * Builds the skill table from two CSV text assets. Import_Data reads one row per skill from
 * data_CSV into fresh Skill_Data_Info entries. Import_Data_Value then reads a second sheet in
 * which each row appends one level of numbers to the entry with the same name, so it has to run
 * after the skill list exists. Add_Data and Sort_Data are hooks from the base group: one inserts
 * or replaces a parsed row by name, the other prunes and reorders data_List against a list of
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Character;
using Game.Health;
using UnityEngine;

namespace Game.Skill
{
    [CreateAssetMenu(fileName = "Skill_Data_Group", menuName = "Game/Skill/Data_Group")]
    public class Skill_Data_Group_SO : Game_Data_Group_SO<Skill_Data_Info>
    {
        /// <summary>
        /// Second sheet: rows 0 and 1 are headers; from row 2, column 0 is the skill name, columns
        /// 3 to 10 hold the numbers and column 11 holds an E_Skill_Type name.
        /// </summary>
        [SerializeField]
        private TextAsset data_SCV_Value;
        public void Import_Data_Value()
        {
            // Every level list is emptied first, so a second import rebuilds the levels instead of
            // appending duplicates.
            foreach (Skill_Data_Info data in data_List)
            {
                data.value_List.Clear();
            }

            string[] row = data_SCV_Value.text.Split('\n');
            for (int i = 2; i < row.Length; i++)
            {
                string[] cells = row[i].Split(',');

                // A blank first cell, such as the empty row after a final newline, ends the whole
                // read, so rows below a blank line are ignored.
                if (string.IsNullOrEmpty(cells[0]))
                {
                    break;
                }
                // A row whose name contains "DEL" is skipped, but reading goes on.
                if (cells[0].Contains("DEL"))//不增加
                {
                    continue;
                }

                // Each matching row becomes the next level in sheet order, so three rows for one
                // name give Lv_Max 3; rows whose name has no entry are dropped.
                Skill_Data_Info info = data_List.Find(item => item.name == cells[0]);

                Skill_Data_Base level_Data = new Skill_Data_Base();
                if (info != null)
                {
                    // damage_Type is 0 on every level, and columns 1 and 2 are not read.
                    level_Data.damage_Type = 0;
                    level_Data.skill_Type = (E_Skill_Type)Enum.Parse(typeof(E_Skill_Type), cells[11]);
                    level_Data.value = float.Parse(cells[3]);
                    level_Data.cd = float.Parse(cells[4]);
                    level_Data.duration = float.Parse(cells[5]);
                    level_Data.rate = float.Parse(cells[6]);
                    level_Data.lenth = float.Parse(cells[7]);
                    level_Data.count = int.Parse(cells[8]);
                    level_Data.amount = int.Parse(cells[9]);
                    level_Data.cost = int.Parse(cells[10]);
                    info.value_List.Add(level_Data);
                }
            }
            // A skill with no rows gets one default level, so Lv_Max is at least 1 and
            // value_List[0] can be read.
            foreach (Skill_Data_Info item in data_List)
            {
                if (item.value_List.Count < 1)
                {
                    item.value_List.Add(new Skill_Data_Base());
                }
            }
        }
        public void Import_Data()
        {
            // Rows 0 and 1 are headers. Columns: 0 name, 1 a number above zero for passive, 2 a
            // semicolon-separated info list, 3 tag, 4 quality, 5 id.
            string[] row = data_CSV.text.Split('\n');
            Debug.Log(row.Length);
            // Clearing drops every level, so Import_Data_Value must run again afterwards.
            data_List.Clear();
            // Parse errors are only logged, and the row (such as the empty one after a last
            // newline) is skipped.
            for (int i = 2; i < row.Length; i++)
            {
                string[] cells = row[i].Split(',');
                Skill_Data_Info info = new Skill_Data_Info();
                try
                {
                    info.name = cells[0];
                    info.passive = int.Parse(cells[1]) > 0;
                    info.info = cells[2].Split(';').ToList();
                    info.tag = cells[3];
                    // A tag that contains "升级" is stored with "升级_" in front.
                    if (cells[3].Contains("升级"))
                    {
                        info.tag = "升级_" + cells[3];
                    }
                    info.quality = int.Parse(cells[4]);
                    info.id = int.Parse(cells[5]);
                    info.value_List = new List<Skill_Data_Base>();
                }
                catch (Exception e)
                {
                    Debug.Log(":第" + i + "行" + e);
                    continue;
                }
                data_List.Add(info);
            }

        }
        /// <summary>
        /// Unlike Import_Data, the tag gets no prefix and a parse error is not caught. An entry
        /// with the same name is replaced in place: it keeps its position but has no levels until
        /// Import_Data_Value runs.
        /// </summary>
        protected override void Add_Data(string[] data_Row_Cell)
        {
            Skill_Data_Info data = new Skill_Data_Info()
            {
                name = data_Row_Cell[0],
                passive = int.Parse(data_Row_Cell[1]) > 0,
                info = data_Row_Cell[2].Split(';').ToList(),
                tag = data_Row_Cell[3],
                quality = int.Parse(data_Row_Cell[4]),
                id = int.Parse(data_Row_Cell[5]),
                value_List = new List<Skill_Data_Base>(),
            };

            int index = data_List.FindIndex(i => i.name == data.name);
            if (index >= 0)
            {
                data_List[index] = data;
            }
            else
            {
                data_List.Add(data);
            }
        }
        protected override void On_Import_Data_Done()
        {
            Gen_Skill_List_Name_Enum();
        }
        private void Gen_Skill_List_Name_Enum()
        {
            List<string> data_Name = new List<string>();
            foreach (string item in data_Name_All_List)
            {
                data_Name.Add(item);
            }
        }
        /// <summary>
        /// First drops entries whose name is not in data_List_Name, then walks the positions and
        /// swaps the wanted entry into each slot. Example: data [B, A, C] with names [A, B, C]: at
        /// j = 0, B differs from A, A is found at index 1 and swapped in, giving [A, B, C].
        /// </summary>
        protected override void Sort_Data(List<string> data_List_Name)
        {
            List<Skill_Data_Info> del_List = new List<Skill_Data_Info>();
            foreach (Skill_Data_Info item in data_List)
            {
                int del_Index = data_List_Name.FindIndex(i => i == item.name);
                if (del_Index < 0)
                {
                    del_List.Add(item);
                }
            }

            for (int i = 0; i < del_List.Count; i++)
            {
                data_List.Remove(del_List[i]);
            }


            for (int j = 0; j < data_List.Count; j++)
            {
                if (data_List[j].name != data_List_Name[j])
                {
                    int index_new = data_List.FindIndex(i => i.name == data_List_Name[j]);
                    data_List.Try_Swap(j, index_new);
                }
            }


        }
    }

    [Serializable]
    public class Skill_Data_Info
    {
        public string name;
        public bool passive;
        public int id;
        public List<string> info;
        public string tag;
        public int quality;
        /// <summary>
        /// The level count is the number of imported value rows.
        /// </summary>
        public int Lv_Max { get => value_List.Count; }
        public List<Skill_Data_Base> value_List = new List<Skill_Data_Base>();
        public Skill_Data_Info() { }
        /// <summary>
        /// Copies field by field. info and value_List are assigned, not cloned, so the copy shares
        /// those lists with its source; a null source leaves the defaults.
        /// </summary>
        public Skill_Data_Info(Skill_Data_Info data)
        {
            if (data == null) return;
            name = data.name;
            passive = data.passive;
            id = data.id;
            info = data.info;
            value_List = data.value_List;
            tag = data.tag;
            quality = data.quality;
        }
    }
}
