/*
 * Keeps a skill's numbers as a base value, a list of named additive modifiers and a cached total.
 * Each time a modifier is added or removed, Data_Final is recomputed and onDataFinalChange is
 * raised with it, so listeners get the new totals at once.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine.Events;

namespace Game.Skill
{

    [Serializable]
    public class Skill_Data_Modify
    {
        public Skill_Data_Base Data_Base = new Skill_Data_Base();
        [ListDrawerSettings(IsReadOnly = true)]
        public List<Skill_Data_Base> Data_Modify = new List<Skill_Data_Base>();
        [ListDrawerSettings(IsReadOnly = true)]
        public Skill_Data_Base Data_Final = new Skill_Data_Base();


        public UnityEvent<Skill_Data_Base> onDataFinalChange = new UnityEvent<Skill_Data_Base>();
        /// <summary>
        /// Starts from a copy of Data_Base and adds each non-null modifier's numeric fields; name,
        /// damage_Type and skill_Type stay those of the base. Example: base cd 5 with modifiers of
        /// cd -1 and -0.5 gives a final cd of 3.5. Data_Final is a new object each time, so anyone
        /// holding the old one keeps the old numbers.
        /// </summary>
        public Skill_Data_Base Set_Data_Final()
        {
            Skill_Data_Base data = new Skill_Data_Base(Data_Base);
            foreach (Skill_Data_Base item in Data_Modify)
            {
                if (item != null)
                {
                    data.value += item.value;
                    data.cd += item.cd;
                    data.duration += item.duration;
                    data.rate += item.rate;
                    data.lenth += item.lenth;
                    data.count += item.count;
                    data.amount += item.amount;
                    data.cost += item.cost;
                }
            }
            Data_Final = new Skill_Data_Base(data);
            onDataFinalChange?.Invoke(Data_Final);
            return Data_Final;
        }
        public Skill_Data_Modify() { }
        /// <summary>
        /// The modifier list is a new list that holds the same modifier objects. The change event
        /// is the same instance, so the copy and its source share listeners.
        /// </summary>
        public Skill_Data_Modify(Skill_Data_Modify data)
        {
            Data_Base = new Skill_Data_Base(data.Data_Base);
            Data_Modify = new List<Skill_Data_Base>(data.Data_Modify);
            Data_Final = new Skill_Data_Base(data.Data_Final);
            onDataFinalChange = data.onDataFinalChange;
        }
        /// <summary>
        /// Any modifier with the same name is removed first, so a repeated add replaces instead of
        /// stacking: adding "buff" twice leaves one "buff". Set_Data_Final runs once inside the
        /// removal and again after the add.
        /// </summary>
        public void Add_Data_Modify(Skill_Data_Base data, bool heal = false)
        {
            Del_Data_Modify(data?.name);
            if (Data_Modify?.Find(i => i.name == data.name) == null)
            {
                Data_Modify.Add(data);
                Set_Data_Final();
            }
        }
        public void Del_Data_Modify(string name)
        {
            // Every removal also purges entries whose name is empty.
            Data_Modify?.RemoveAll(i => i.name == string.Empty);//用string.empty 清除空数据
            Data_Modify?.RemoveAll(i => i.name == name);
            Set_Data_Final();
        }
    }
    [Serializable]
    public class Skill_Data_Base
    {
        public string name;
        public int damage_Type;
        public E_Skill_Type skill_Type;
        public float value;
        public float cd;
        public float duration;
        public float rate;
        public float lenth;
        public int count;
        public int amount;
        public int cost;
        public Skill_Data_Base() { }
        public Skill_Data_Base(Skill_Data_Base data)
        {
            this.name = data.name;
            this.damage_Type = data.damage_Type;
            this.skill_Type = data.skill_Type;
            this.value = data.value;
            this.cd = data.cd;
            this.duration = data.duration;
            this.rate = data.rate;
            this.lenth = data.lenth;
            this.count = data.count;
            this.amount = data.amount;
            this.cost = data.cost;
        }
    }
}
