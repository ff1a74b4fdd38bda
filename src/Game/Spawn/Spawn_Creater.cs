/*
 * Creates spawn entries for one spawner. It resolves entry names through Spawn_Mgr into private
 * copies of Spawn_Data_Base and places their prefabs at spawn_Pos. A prefab comes either from the
 * Spawn_Mgr pool or from Instantiate, in which case it is handed to Spawn_Mgr.Retrun for a timed
 * return. Start registers a named spawner with Spawn_Mgr and builds the list. Callers then spawn
 * by chance roll, by index, by the Creat_text event or by a count-driven coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Character;
using Game.Health;
using PrimeTween;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace Game.Spawn
{
    public class Spawn_Creater : MonoBehaviour
    {
        [SerializeField] protected bool spawn_Parent = true; 

        [SerializeField] protected bool spawn_pool;
        [SerializeField, ValueDropdown("Get_Data_List_Name")]
        protected string spawn_Creater_Name;
        public string Spawn_Creater_Name => spawn_Creater_Name;
        [SerializeField] protected Transform spawn_Trans;
        [SerializeField] protected Vector3 spawn_Pos;
        [SerializeField, ValueDropdown("Get_Data_List_Name")]
        protected List<string> spawn_Data_Name_List;

        [SerializeField, ValueDropdown("Get_Data_List_Name")]
        protected string other_item;

        public float other_item_rate;
        [SerializeField] protected List<Spawn_Data_Base> spawn_Data_List;
        public float spawn_Time_Delay = 0.1f;
        [SerializeField] protected int Spawn_Count = 1;
        [SerializeField] protected float Spawn_Time_Scale = 1;

        public static IEnumerable Get_Data_List_Name()
        {
            Spawn_Data_Group_SO i = Resources.FindObjectsOfTypeAll<Spawn_Data_Group_SO>().First();
            List<Spawn_Data_Base> data_List = i.data_List;
            ValueDropdownList<string> valueDropdownList = new ValueDropdownList<string>();
            foreach (Spawn_Data_Base iData in data_List)
            {
                valueDropdownList.Add(iData.name);
            }
            return valueDropdownList;
        }
        
        /// <summary>
        /// Replaces the name list with every catalogue name that contains the enum member's name
        /// anywhere, not only as a prefix.
        /// </summary>
        void Set_Data_Name_List_Group(E_Spawn_Name_Type typeName)
        {
            spawn_Data_Name_List.Clear();
            foreach (ValueDropdownItem<string> it in Get_Data_List_Name())
            {
                if (it.Value.Contains(typeName.ToString()))
                {
                    spawn_Data_Name_List.Add(it.Value);
                }
            }
        }

        public void Spawn_Count_Set(int count)
        {
            Spawn_Count = count; 
        }

        public void Set_Spawn_Time_Scale(float timeScale)
        {
            Spawn_Time_Scale = timeScale;
        }

        public void Awake()
        {
            // Removing before adding keeps this instance from registering its handler twice if
            // Awake is called again.
            Event_Module.Del<Spawn_Data_Base, Vector3>("Creat_text", Creat_text);
            Event_Module.Add<Spawn_Data_Base, Vector3>("Creat_text", Creat_text);
           
        }
        protected virtual void Start()
        {
            if (!string.IsNullOrEmpty(spawn_Creater_Name))
            {
                Spawn_Mgr.Singleton?.Add_Spawn_Creater(this);
            }

            if (spawn_Trans == null) spawn_Trans = transform;
            Set_List_Spawn_Data();
        }


        public virtual void Reset()
        {
            Set_List_Spawn_Data();
        }

        /// <summary>
        /// Creat_Single reads spawn_Pos, so this must run before each spawn. Creat(int) and the
        /// coroutine skip it and reuse the last stored position.
        /// </summary>
        public virtual Vector3 Set_Spawn_Pos()
        {
            spawn_Pos = spawn_Trans.position;
            return spawn_Pos;
        }

        /// <summary>
        /// Copies each entry so that runtime changes stay out of the shared catalogue. Unlike the
        /// overload below, it does not drop zero-chance or prefab-less entries.
        /// </summary>
        protected void Set_List_Spawn_Data()
        {
            spawn_Data_List.Clear();
            foreach (string n in spawn_Data_Name_List)
            {
                Spawn_Data_Base i = Spawn_Mgr.Singleton?.Get_Spawn_Data(n);
                if (i != null) spawn_Data_List.Add(new Spawn_Data_Base(i));
            }
        }

        public virtual void Set_List_Spawn_Data(List<string> list_Spawn_Data_Name)
        {
            // Keeps the caller's list object, so later edits made through that list change this
            // spawner's names.
            spawn_Data_Name_List = list_Spawn_Data_Name;
            spawn_Data_List.Clear();
            foreach (string n in spawn_Data_Name_List)
            {
                Spawn_Data_Base i = Spawn_Mgr.Singleton?.Get_Spawn_Data(n);
                if (i != null) spawn_Data_List.Add(new Spawn_Data_Base(i));
            }

            // An entry whose chance upper bound is 0 or below could never pass a roll, and one
            // with no prefab could not be created.
            spawn_Data_List.RemoveAll(c => c.chance.y <= 0);
            spawn_Data_List.RemoveAll(c => c.prefab == null);
        }


        public void Creat_Other_item()
        {
            if (Wave_Mgr.Singleton.Is_Max_Brain) return;

            if (other_item == null) return;
            // Random.Range(0, 100) returns an int from 0 to 99, so a rate of 25 passes on 25 of
            // the 100 values.
            if (Random.Range(0, 100) < other_item_rate)
            {
                Set_Spawn_Pos();
                Creat_Single(Spawn_Mgr.Singleton?.Get_Spawn_Data(other_item));
                Wave_Mgr.Singleton.Get_Brain(1);
            }
        }

        public virtual void Creat()
        {
            if (spawn_Data_List.Count < 1) return;

            // Each row is rolled independently, so one call can spawn several different entries.
            for (int i = 0; i < spawn_Data_List.Count; i++)
            {
                // The chance is rolled once, here, as on the timer path: a row at 50 spawns about
                // half the time.
                if (Random.Range(0, 100) < spawn_Data_List[i].chance.Random)
                {
                    Set_Spawn_Pos();
                    Creat_Single(spawn_Data_List[i]);
                }
            }
        }

        protected virtual void Creat(int index)
        {
            // Only an index past the end is rejected here.
            if (spawn_Data_List.Count < 1 || spawn_Data_List.Count < (index + 1)) return;

            if (Random.Range(0, 100) < spawn_Data_List[index].chance.Random)
            {
                Creat_Single(spawn_Data_List[index]);
            }
        }

        public virtual void Creat(Spawn_Data_Base spawn_Data)
        {
            Creat_Single(spawn_Data);
        }

        protected Transform Get_Spawn_Parent(Transform parent = null)
        {
            if (parent != null) return parent;
            // A null parent places the object at the scene root.
            return spawn_Parent ? spawn_Trans : null;
        }

        protected virtual GameObject Creat_Single(Spawn_Data_Base spawn_Data)
        {
            // The pooled path depends on Spawn_Mgr being present, because SetActive is called on
            // the result right away.
            GameObject iPrefab = spawn_pool
                ? Spawn_Mgr.Singleton?.Get(spawn_Data, Get_Spawn_Parent())
                : Instantiate(spawn_Data.prefab, Get_Spawn_Parent());
            iPrefab.SetActive(true);
            iPrefab.transform.position = spawn_Pos;

            // An instantiated object is handed to Spawn_Mgr for a timed return after time_retrun,
            // which defaults to -1.
            if (!spawn_pool)
                Spawn_Mgr.Singleton?.Retrun(iPrefab, spawn_Data.time_retrun,
                    Attack_Type.other);

            return iPrefab;
        }

        /// <summary>
        /// Handler for the Creat_text event. It spawns like Creat_Single but at the given point,
        /// without touching spawn_Pos.
        /// </summary>
        public void Creat_text(Spawn_Data_Base spawn_Data, Vector3 point)
        {
            Debug.Log("ddd");

            GameObject iPrefab = spawn_pool
                ? Spawn_Mgr.Singleton?.Get(spawn_Data, Get_Spawn_Parent())
                : Instantiate(spawn_Data.prefab, Get_Spawn_Parent());
            iPrefab.SetActive(true);
            iPrefab.transform.position = point;

            if (!spawn_pool)
                Spawn_Mgr.Singleton?.Retrun(iPrefab, spawn_Data.time_retrun,
                    Attack_Type.other);
        }
        /// <summary>
        /// Each pass waits spawn_Time_Delay, picks one random entry and rolls its chance. A failed
        /// roll spends the delay without reducing the count. For example, with Count_Must 5,
        /// batches of 3 and then 4 create 3 and then 2, stopping mid-batch.
        /// </summary>
        protected virtual IEnumerator C_Creat_Count_Must(int Count_Must)
        {
            while (Count_Must > 0)
            {
                yield return new WaitForSeconds(spawn_Time_Delay);
                float iRoll = Random.Range(0, 100);
                Spawn_Data_Base iSpawn_Data = null;
                // The loop otherwise ends only when Count_Must reaches zero.
                if(spawn_Data_List.Count <= 0) break;
                int iIndex = Random.Range(0, spawn_Data_List.Count);
                if (iRoll < spawn_Data_List[iIndex].chance.Random)
                {
                    iSpawn_Data = spawn_Data_List[iIndex];
                }

                if (iSpawn_Data != null)
                {
                    int iData_Count = iSpawn_Data.count.Random_Int;
                    while (iData_Count > 0)
                    {
                        Creat_Single(iSpawn_Data);
                        Count_Must--;
                        iData_Count--;

                        if (Count_Must <= 0) break;
                    }
                }
            }
        }
        
    }
}
