/*
 * Generic data containers. A ScriptableObject base imports rows from a text asset either as JSON
 * or as comma-separated lines and hands them to subclasses. A bindable value raises a callback on
 * every set, and a named-entry list offers find, get-or-add and index lookups. The comma-separated
 * path runs Add_Data per row, then Sort_Data with the names in file order, then
 * On_Import_Data_Done.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Game
{
    /// <summary>
    /// Empty non-generic base, so Game_Data&lt;T&gt; entries of any T share one type.
    /// </summary>
    public class Game_Data
    {
       
    }

    /// <summary>
    /// Empty shared base of the bindable value and the named list.
    /// </summary>
    public class Game_Data_Inline
    {
    }
    public abstract class Game_Data_Group_SO<T> : ScriptableObject
    {

        /// <summary>
        /// Import_Data always resets this to false first.
        /// </summary>
        [SerializeField] protected bool save = false;


        [SerializeField] protected TextAsset data_CSV;
        public List<T> data_List = new List<T>();
        protected List<string> data_Name_All_List = new List<string>();



        /// <summary>
        /// 添加数据
        /// </summary>
        protected abstract void Add_Data(string[] data_Row_Cell);

        /// <summary>
        /// 排序数据 => 与文件中排序一致
        /// </summary>
        protected abstract void Sort_Data(List<string> data_List_Name);



        protected abstract void On_Import_Data_Done();


        public virtual void Import_Data(bool clear, bool json)
        {
            save = false;
            {
                {
                    // Clearing happens before the asset check, so clear=true with no asset still
                    // empties the list.
                    if (clear)
                    {
                        data_List.Clear();
                    }
                    if (data_CSV == null)
                    {
                        return;
                    }
                    Debug.Log(string.Format("勾选Save保存文件\n覆盖{0}数据", this));

                    if (json)
                    {
                        // The JSON path returns here, so Sort_Data and On_Import_Data_Done run
                        // only for the comma-separated format.
                        data_List = Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(data_CSV.text);
                        return;
                    }

                    // Lines are split on '\n' only, so a trailing '\r' stays on each line's last
                    // cell.
                    string[] raw_CSV_Data = data_CSV.text.Split('\n');

                    data_Name_All_List.Clear();
                    for (int i = 2; i < raw_CSV_Data.Length; i++)
                    {
                        // Cells are split at every comma.
                        string[] row_CSV_Data = raw_CSV_Data[i].Split(',');

                        //* 文件读取结束 *//
                        if (string.IsNullOrEmpty(row_CSV_Data[0])) break;

                        //* 记录名称 *//
                        {
                            // A row whose first cell contains "DEL" anywhere is neither named nor
                            // added.
                            if (row_CSV_Data[0].Contains("DEL")) continue;

                            //* 记录所有文件中名字 * /
                            data_Name_All_List.Add(row_CSV_Data[0]);


                            //* 记录脚本中名字 * /
                            Add_Data(row_CSV_Data);
                        }
                    }

                    // Receives the imported names in file order, so the subclass can match the
                    // file's order.
                    Sort_Data(data_Name_All_List);

                    // Runs after Sort_Data, so the subclass sees the final order.
                    On_Import_Data_Done();
                }
            }
        }
    }
    [System.Serializable]
    public class Game_Data_Bind<T> : Game_Data_Inline
    {
        /// <summary>
        /// Serialized backing field; writing it directly skips onValueChange.
        /// </summary>
        [SerializeField] private T value;

        /// <summary>
        /// 当数值被设置时 发送消息
        /// </summary>
        public UnityAction<T> onValueChange;

        /// <summary>
        /// The setter fires onValueChange even when the new value equals the old one.
        /// </summary>
        public T Value
        {
            get => value;
            set
            {
                this.value = value;
                onValueChange?.Invoke(this.value);
            }
        }

        /// <summary>
        /// Setting the value through the constructor raises no callback.
        /// </summary>
        public Game_Data_Bind(T value)
        {
            this.value = value;
        }

        public Game_Data_Bind()
        {
        }
    }

    //- 用于存储数据
    [System.Serializable]
    public class Game_Data<T> : Game_Data
    {
        public string name;
        public T value;

        public Game_Data(string name, T value)
        {
            this.name = name;
            this.value = value;
        }

        public Game_Data()
        {
        }
    }
    [System.Serializable]
    public class Game_Data_List<T> : Game_Data_Inline
    {
        /// <summary>
        /// Must be assigned before any method runs, since no constructor here creates it.
        /// </summary>
        public List<Game_Data<T>> value;

        /// <summary>
        /// 自动移除 Null
        /// </summary>
        public void Add(string name, T value_Default = default(T))
        {
            // Adding does not check for an existing name, so duplicates can exist and lookups
            // return the first match.
            value.Add(new Game_Data<T>(name, value_Default));

            // Removes null entries, such as ones left by serialization.
            value.RemoveAll(i => i == null);
        }

        /// <summary>
        /// 自动移除 Null
        /// </summary>
        public void Del(string name)
        {
            // Only the first entry with this name is removed.
            Game_Data<T> data = value.Find(i => i.name == name);

            if (data != null)
            {
                value.Remove(data);
            }


            value.RemoveAll(i => i == null);
        }

        /// <summary>
        /// 清除集合中所有数据
        /// </summary>
        public void Clear()
        {
            value.Clear();
        }


        /// <summary>
        /// 尝试返回变量 =>  找到数据 => true,value = 数据
        /// </summary>
        public bool TryGet(string value_Name, out T value)
        {
            var data = this.value.Find(n => n.name == value_Name);

            // A missing name gives default(T) and false.
            value = data != null ? data.value : default(T);

            return data != null;
        }
        /// <summary>
        /// 尝试返回变量 =>  找到数据 => true,value = 数据
        /// </summary>
        public bool TryGet_list(string value_Name, out List<List<Character.Character_Base>> value)
        {
            var data = this.value.Find(n => n.name == value_Name);

            // The as-cast gives null when T is another type, yet the method still returns true for
            // a found name.
            value = data == null ? null : data.value as List<List<Character.Character_Base>>;

            return data != null;
        }

        //~ Value_Default => 找不到数据Name时 默认返回
        //~ 找不到数据Name时 => 创建一个新数据
        /// <summary>
        /// 使用 -> Value_Name, Value_Default 
        /// </summary>
        public T Get(string value_Name, T value_Default = default(T))
        {
            // Get-or-add: a missing name is stored with the default, so later calls return that
            // stored value.
            Game_Data<T> data = this.value.Find(n => n.name == value_Name);

            if (data == null)
            {
                data = new Game_Data<T>(value_Name, value_Default);

                this.value.Add(data);
            }

            return data.value;


        }

        //~ Value_Default => 找不到数据Name时 默认返回
        //~ 找不到数据Name时 => 使用Value集合中,第一个数据
        /// <summary>
        /// 使用 -> Value_Index, Value_Default
        /// </summary>
        public T Get(int value_Index, T value_Default = default(T))
        {
            //~ 最少创建一个 数据

            if (value.Count < 1)
            {
                // An empty list gets one unnamed entry holding the default.
                value.Add(new Game_Data<T>("", value_Default));
            }

            //~ 防止 数值超出Vaue.Count

            if (value_Index >= value.Count)
            {
                // A too-high index is clamped to the last entry; for example, index 5 with 3
                // entries reads index 2. A negative index is not clamped.
                value_Index = value.Count - 1;
            }

            return value[value_Index].value;
        }
    }




    /// <summary>
    /// Marker attribute with no members.
    /// </summary>
    public class Game_Data_TypeAttribute : System.Attribute
    {
    }
}
