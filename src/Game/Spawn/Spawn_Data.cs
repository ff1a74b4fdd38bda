/*
 * Imports spawn table rows into a ScriptableObject catalogue of Spawn_Data_Base entries. Rows are
 * upserted by name, and Sort_Data trims and reorders the catalogue to match a given name order.
 * Spawn_Data_Base is the serializable entry, and its copy constructor gives spawners their own
 * instances.
 */
using System;
using System.Collections.Generic;
using Game.Item;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.Spawn
{
    [CreateAssetMenu(fileName = "Spawn_Data_List_SO", menuName = "Game/Spawn/Data_List")]
    public class Spawn_Data_Group_SO : Game_Data_Group_SO<Spawn_Data_Base>
    {
        /// <summary>
        /// Cells 1 to 3 hold chance, count and time, each as "a~b" or a single value. For example,
        /// "10~30" gives FloatRange(10, 30) and "50" gives (50, 50). float.Parse throws on a
        /// non-numeric cell.
        /// </summary>
        protected override void Add_Data(string[] data_Row_Cell)
        {
            string iName = data_Row_Cell[0];

            string[] iRate = data_Row_Cell[1].Split('~');
            FloatRange iChance = new();
            if (iRate.Length > 1)
            {
                iChance = new FloatRange(float.Parse(iRate[0]), float.Parse(iRate[1]));
            }
            else
            {
                iChance = new FloatRange(float.Parse(iRate[0]), float.Parse(iRate[0]));
            }

            string[] icount = data_Row_Cell[2].Split('~');
            FloatRange iCountRange = new();
            if (icount.Length > 1)
            {
                iCountRange = new FloatRange(float.Parse(icount[0]), float.Parse(icount[1]));
            }
            else
            {
                iCountRange = new FloatRange(float.Parse(icount[0]), float.Parse(icount[0]));
            }

            string[] iTime = data_Row_Cell[3].Split('~');
            FloatRange iTimeRange = new();
            if (iTime.Length > 1)
            {
                iTimeRange = new FloatRange(float.Parse(iTime[0]), float.Parse(iTime[1]));
            }
            else
            {
                iTimeRange = new FloatRange(float.Parse(iTime[0]), float.Parse(iTime[0]));
            }

            Spawn_Data_Base iData = new()
            {
                name = iName, chance = iChance,
                count = iCountRange, time_Range = iTimeRange
            };
            // Re-importing an existing name keeps its prefab, but the new object resets
            // count_Must, count_Pool and time_retrun to their defaults.
            int id = data_List.FindIndex(i => i.name == iData.name);
            if (id >= 0)
            {
                iData.prefab = data_List[id].prefab;
                data_List[id] = iData;
                return;
            }

            data_List.Add(iData);
        }

        protected override void On_Import_Data_Done()
        {
            Gen_List_Name_Enum();
            Gen_List_Name_Type_Enum();
        }

        protected override void Sort_Data(List<string> data_List_Name)
        {
            //删掉不存在的
            List<Spawn_Data_Base> iDel_List = new List<Spawn_Data_Base>();
            // Deletions are collected first because data_List cannot be changed while it is being
            // enumerated.
            foreach (Spawn_Data_Base i in data_List)
            {
                if (data_List_Name.FindIndex(i1 => i1 == i.name) < 0)
                {
                    iDel_List.Add(i);
                }
            }

            for (int j = 0; j < iDel_List.Count; j++)
            {
                data_List.Remove(iDel_List[j]);
            }

            //重新按照 ID 排序
            for (int i = 0; i < data_List.Count; i++)
            {
                // Swaps the wanted entry into each position. For example, [B, A] with names [A, B]
                // swaps positions 0 and 1 to give [A, B]. This relies on data_List_Name having an
                // entry for every position.
                if (data_List[i].name != data_List_Name[i])
                {
                    int iId = data_List.FindIndex(i1 => i1.name == data_List_Name[i]);
                    data_List.Try_Swap(i, iId);
                }
            }
        }

        void Gen_List_Name_Enum()
        {
            List<string> iData_Name_List = new List<string>();
            foreach (Spawn_Data_Base i in data_List)
            {
                iData_Name_List.Add(i.name);
            }
        }

        /// <summary>
        /// Collects each distinct text before the first underscore; for example, A_1 and A_2 give
        /// one A.
        /// </summary>
        void Gen_List_Name_Type_Enum()
        {
            List<string> iData_Name_List = new List<string>();
            foreach (Spawn_Data_Base i in data_List)
            {
                string[] typeName = i.name.Split("_");
                if (iData_Name_List.Find(i => i == typeName[0]) == null)
                    iData_Name_List.Add(typeName[0]);
            }
        }
    }

    [Serializable]
    public class Spawn_Data_Base
    {
        public GameObject prefab;
        public string name = "";
        public FloatRange chance;
        public FloatRange count;
        public FloatRange count_Must;
        public int count_Pool;
        public FloatRange time_Range;
        /// <summary>
        /// The default -1 is what Spawn_Creater passes to Retrun for entries the import never sets.
        /// </summary>
        public float time_retrun = -1;

        public Spawn_Data_Base()
        {
        }

        /// <summary>
        /// Copies every field; prefab stays a shared asset reference.
        /// </summary>
        public Spawn_Data_Base(Spawn_Data_Base data)
        {
            prefab = data.prefab;
            name = data.name;
            chance = data.chance;
            count = data.count;
            count_Must = data.count_Must;
            count_Pool = data.count_Pool;
            time_Range = data.time_Range;
            time_retrun = data.time_retrun;
        }
    }
}
