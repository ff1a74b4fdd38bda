/*
 * Builds the list of item records from CSV rows and from skill definitions, and defines the record
 * type itself. Add_Data turns one CSV row into an Item_Data_Base and replaces any entry with the
 * same name. Sort_Data then trims and reorders the list to a given name order, and
 * On_Import_Data_Done runs three passes over the finished list. A separate private import reads
 * two fixed CSV rows and adds one shop record per skill from the first Skill_Data_Group_SO found
 * in memory. Item_Data_Base holds the price, count and display fields that the slot UI reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Game.Item
{
    [CreateAssetMenu(fileName = "Item_Data_Group", menuName = "Game/Item/Data_Group")]
    public class Item_Data_Group_SO : Game_Data_Group_SO<Item_Data_Base>
    {
        public string path_Resource_Icon = "Textures";
        #region import_Data
        /// <summary>
        /// Rebuilds data_List from scratch. Only CSV rows 3 and 4 become Item records, then each
        /// skill adds a Skill record unless a record with that name already exists, so a CSV row
        /// wins over a skill with the same name.
        /// </summary>
        private void Import_Data_From_Skill_Data_Group_SO()
        {
            save = false;

            data_List.Clear();
            // FindObjectsOfTypeAll also returns loaded assets, not only scene objects; First
            // throws if no Skill_Data_Group_SO is loaded.
            List<Skill.Skill_Data_Info> skill_Lib_List = Resources.FindObjectsOfTypeAll<Skill.Skill_Data_Group_SO>().First().data_List;

            var _lines = data_CSV.text.Split('\n');
            for (int i = 3; i < 5; i++)
            {
                string _line = _lines[i];
                var _cells = _line.Split(',');
                // Columns read here are 0 name, 5 cost, 6 cost step (used as both ends of
                // cost_Up), 7 multiplier, 9 info split on ';', 11 quality and 12 tag; count_Max -1
                // marks no limit.
                Item_Data_Base item_Data = new Item_Data_Base
                {
                    onGet = null,
                    onInit = null,
                    name = _cells[0],
                    type = "Item",
                    shop = false,
                    icon = new Game_Data_Bind<Sprite>(Utilities.Get_Sprite("Item_" + _cells[0], "Textures")),
                    cost = (int.Parse(_cells[5])),
                    cost_Mult = (int.Parse(_cells[7])),
                    cost_Up = new FloatRange(int.Parse(_cells[6]), int.Parse(_cells[6])),
                    count = 0,
                    count_Max = -1,
                    info = new List<string>(_cells[9].Split(';')),
                    quality = (int.Parse(_cells[11])),
                    tag = _cells[12],
                };
                data_List.Add(item_Data);
            }
            foreach (var skill in skill_Lib_List)
            {
                // Skill price scales with quality, so quality 3 gives cost 300. count_Max follows
                // the skill's Lv_Max. The info list is copied into a new list, while action_Info
                // holds the same list object as the skill.
                Item_Data_Base item_Data = new Item_Data_Base()
                {
                    onGet = null,
                    onInit = null,
                    name = skill.name,
                    type = "Skill",
                    shop = true,
                    icon = new Game_Data_Bind<Sprite>(Utilities.Get_Sprite("Skill_" + skill.name, "Textures")),
                    cost = 100 * skill.quality,
                    cost_Mult = 1,
                    cost_Up = new FloatRange(100, 100),
                    count = 0,
                    count_Max = skill.Lv_Max,
                    action_Info = skill.info,
                    info = new List<string>(skill.info),
                    quality = skill.quality,
                    tag = skill.tag,

                };
                // Quality 0 would give cost 0 from the formula above, so it is raised to a flat
                // 100.
                if (skill.quality == 0)
                {
                    item_Data.cost = 100;
                }
                // A tag containing 升级_ or a name containing 解锁_ gets a Show_Icon loaded from a
                // sprite named show_ plus the skill name; other skills keep Show_Icon null.
                if (skill.tag.Contains("升级_"))
                {
                    item_Data.Show_Icon = Utilities.Get_Sprite("show_" + skill.name, "Textures");
                }
                if (skill.name.Contains("解锁_"))
                {
                    item_Data.Show_Icon = Utilities.Get_Sprite("show_" + skill.name, "Textures");
                }
                if (data_List.FindIndex((i) => i.name == skill.name) < 0)
                {
                    data_List.Add(item_Data);
                }
            }
            // Runs the three list passes once the merged list is complete.
            On_Import_Data_Done();
        }
        /// <summary>
        /// Maps one CSV row by column: 0 name, 1 display name, 2 type, 3 shop flag, 4 icon key, 5
        /// cost, 6 cost range, 7 multiplier, 8 maximum count, 9 info, 10 action info, 11 quality,
        /// 12 tag and 13 HTML colour. An unparsable number makes int.Parse or float.Parse throw.
        /// </summary>
        protected override void Add_Data(string[] data_Row_Cell)
        {
            string data_Name = data_Row_Cell[0];
            // A display name of {name} or an empty cell falls back to the row's name.
            string data_Info_Name = data_Row_Cell[1] == "{name}" || string.IsNullOrEmpty(data_Row_Cell[1]) ? data_Row_Cell[0] : data_Row_Cell[1];
            string data_Type = data_Row_Cell[2];
            // Any nonzero integer sets shop; 0 clears it.
            bool data_Shop = int.Parse(data_Row_Cell[3]) != 0;
            // The icon sprite is looked up as type_key, where {name} stands for the row's name:
            // type Skill, name A and icon cell {name} give Skill_A.
            string Icon_Path = data_Type + "_" + (data_Row_Cell[4] == "{name}" ? data_Row_Cell[0] : data_Row_Cell[4]);
            Sprite data_Icon = Utilities.Get_Sprite(Icon_Path, "Textures");
            int data_Cost = int.Parse(data_Row_Cell[5]);
            // Column 6 holds either one number or two joined by ~. A value of 50~80 gives cost_Up
            // 50 to 80, and 50 alone gives 50 to 50.
            string[] data_Cost_Info = data_Row_Cell[6].Split('~');
            float data_Cost_Mult = float.Parse(data_Row_Cell[7]);
            int data_Amount_Max = int.Parse(data_Row_Cell[8]);
            string[] data_Info_List = data_Row_Cell[9].Split(';');
            string[] data_Action_Info_List = data_Row_Cell[10].Split(';');
            int data_Quality = int.Parse(data_Row_Cell[11]);
            string data_Tag_List = data_Row_Cell[12];
            ColorUtility.TryParseHtmlString(data_Row_Cell[13], out Color data_Color);
            // Spaces are stripped from every action entry, so "a b" and "ab" read the same; info
            // entries keep their spaces.
            for (int i = 0; i < data_Action_Info_List.Length; i++)
            {
                data_Action_Info_List[i] = data_Action_Info_List[i].Replace(" ", "");
            }
            Item_Data_Base data = new Item_Data_Base
            {
                name = data_Name,
                item_Name = data_Info_Name,
                type = data_Type,
                shop = data_Shop,
                icon = new Game_Data_Bind<Sprite>(data_Icon == null ? null : data_Icon),
                cost = data_Cost,
                cost_Up = data_Cost_Info.Length > 1 ? new FloatRange(float.Parse(data_Cost_Info[0]), float.Parse(data_Cost_Info[1])) : new FloatRange(float.Parse(data_Cost_Info[0]), float.Parse(data_Cost_Info[0])),
                cost_Mult = data_Cost_Mult,
                count = 0,
                count_Max = data_Amount_Max,
                action_Info = data_Action_Info_List.ToList(),
                info = data_Info_List.ToList(),
                color = data_Color,
                tag = data_Tag_List,
                quality = data_Quality,
                onGet = null,
                onInit = null,
            };



            // Matching by name keeps names unique. A later row with the same name overwrites the
            // earlier record in its current position instead of being appended.
            int index = data_List.FindIndex((i) => i.name == data.name);
            if (index >= 0)
            {
                data_List[index] = data;
            }
            else
            {
                data_List.Add(data);
            }

        }
        #endregion

        #region func_Ext
        /// <summary>
        /// Drops every record whose name is not in data_List_Name, then walks the list and swaps
        /// the record named data_List_Name[i] into position i. Example: records B, A, C with names
        /// A, B lose C. At i = 0, B differs from A, so A is found at 1 and swapped, giving A, B.
        /// </summary>
        protected override void Sort_Data(List<string> data_List_Name)
        {
            // Records to drop are collected first, because removing from data_List inside its own
            // foreach would throw.
            List<Item_Data_Base> del_Item = new List<Item_Data_Base>();
            foreach (var item in data_List)
            {
                if (data_List_Name.FindIndex(i => i == item.name) < 0)
                {
                    del_Item.Add(item);
                }
            }
            for (int i = 0; i < del_Item.Count; i++)
            {
                data_List.Remove(del_Item[i]);
            }
            for (int i = 0; i < data_List.Count; i++)
            {
                if (data_List[i].name != data_List_Name[i])
                {
                    int _index = data_List.FindIndex(item => item.name == data_List_Name[i]);
                    data_List.Try_Swap(i, _index);
                }

            }
        }
        #endregion
        protected override void On_Import_Data_Done()
        {
            Gen_Item_Name_Enum();
            Gen_Item_Tag_Enum();
            Gen_Item_Type_Enum();
        }
        private void Gen_Item_Name_Enum()
        {
            List<string> tag_List = new List<string>();
            foreach (var item in data_List)
            {
                tag_List.Add(item.name);
            }
        }
        /// <summary>
        /// Collects tags once each, in first-seen order: tags X, Y, X give X, Y.
        /// </summary>
        private void Gen_Item_Tag_Enum()
        {
            List<string> tag_List = new List<string>();
            foreach (var item in data_List)
            {
                if (!tag_List.Contains(item.tag))
                {
                    tag_List.Add(item.tag);
                }

            }
        }
        /// <summary>
        /// Collects types once each, in first-seen order, the same way as the tag pass.
        /// </summary>
        private void Gen_Item_Type_Enum()
        {
            List<string> type_List = new List<string>();
            foreach (var item in data_List)
            {
                if (!type_List.Contains(item.type))
                {
                    type_List.Add(item.type);
                }

            }
        }
    }

    /// <summary>
    /// Serializable, so Unity stores each record inside the group asset and shows it in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class Item_Data_Base
    {
        public string name = "";
        public string item_Name = "";
        public string type = "";
        public bool shop = false;
        /// <summary>
        /// The icon is wrapped in a bind object; the slot UI subscribes to its onValueChange.
        /// </summary>
        public Game_Data_Bind<Sprite> icon;
        Sprite icon_Prv => icon?.Value;
        public Sprite Show_Icon;
        public Sprite Lock_Icon;
        public float cost;
        public float brain_cost;
        public float cost_Mult;
        public FloatRange cost_Up;
        public int count;
        public int count_Max;
        [TextArea(0, 10)] public List<string> action_Info = new List<string>();
        [TextArea(0, 10)] public List<string> info = new List<string>();
        public string tag = "";
        public Color color = Color.black;
        public int quality = 0;
        /// <summary>
        /// Every construction path shown sets both callbacks to null.
        /// </summary>
        public UnityEngine.Events.UnityAction onGet;
        public UnityEngine.Events.UnityAction onInit;
        /// <summary>
        /// Each info line is followed by a newline: lines a and b give a, newline, b, newline. An
        /// empty list gives an empty string.
        /// </summary>
        public string Get_Info_Str()
        {
            string s = "";
            foreach (var item in info)
            {
                s += item + "\n";
            }
            return s;
        }
        /// <summary>
        /// A count_Max of -1 means unlimited: such an item is never at its maximum.
        /// </summary>
        public bool Count_Is_Max => count_Max >= 0 && count >= count_Max;

        /// <summary>
        /// Count 2 with count_Max 5 gives 2/5; an unlimited item shows its -1, as in 2/-1.
        /// </summary>
        public string Get_Count_Range_Str()
        {
            return string.Format("{0}/{1}", count, count_Max);
        }
        public Item_Data_Base()
        {

        }
        /// <summary>
        /// Copies the scalar fields, and the icon gets a new bind holding the source's current
        /// sprite. action_Info and info are the same list objects as the source's, so editing one
        /// record's lists changes the other's. item_Name, Show_Icon and Lock_Icon keep their
        /// defaults.
        /// </summary>
        public Item_Data_Base(Item_Data_Base data)
        {
            name = data.name;
            type = data.type;
            shop = data.shop;
            icon = new Game_Data_Bind<Sprite>(data.icon.Value);
            cost = data.cost;
            brain_cost = data.brain_cost;
            cost_Mult = data.cost_Mult;
            cost_Up = data.cost_Up;
            count = data.count;
            count_Max = data.count_Max;
            action_Info = data.action_Info;
            info = data.info;
            quality = data.quality;
            tag = data.tag;
            color = data.color;
            onGet = null;
            onInit = null;
        }
    }

}
