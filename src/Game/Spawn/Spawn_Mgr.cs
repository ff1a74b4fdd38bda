/*
 * Runs spawning for a game session on top of Spawn_Module's static pools. On Game_Start it
 * rebuilds its spawn data list from the group asset and makes an inactive template copy of each
 * prefab under this object. It then builds a pool per entry and resets every registered
 * Spawn_Creater. Callers take objects by name or by template through the Get overloads, and give
 * them back at once or after a delay through Retrun; Get_Prefab_Clone copies a template outside
 * the pools. Spawn rate and count settings are kept here and passed to every creater in
 * spawn_Creater_List.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Character;
using Game.Health;
using Game.Item.Description;
using Game.UI;
using PrimeTween;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Game.Spawn
{
    public class Spawn_Mgr : Singleton_Mono<Spawn_Mgr>
    {
        /// <summary>
        /// Its entries are copied into spawn_Data_List at each Game_Start, so edits made through
        /// Set_Spawn_Data go to those copies and not to the asset's entries.
        /// </summary>
        [SerializeField] private Spawn_Data_Group_SO spawn_Data_List_SO;

        [SerializeField] private List<Spawn_Data_Base> spawn_Data_List;

        [SerializeField] private List<Spawn_Creater> spawn_Creater_List = new List<Spawn_Creater>();

        /// <summary>
        /// After the first Spawn_Pool_Add event this is the same list object as
        /// Spawn_Module.Pool_Group_List, so holders added or cleared there show up here without
        /// another assignment.
        /// </summary>
        [SerializeField] List<GameObject> Spawn_Pool_Group_List = new List<GameObject>();

        [SerializeField] float spawn_Time_Scale = 1f;
        public bool Stop_Spawn;
        public int Spawn_Count;

        protected override void On_Awake()
        {
            // The value is discarded; the read is there so the Spawn_Module instance exists, and
            // its constructor hooks Clear_Pool to Game_Start.
            _ = Singleton_Static<Spawn_Module>.Instance;

            // Each handler is removed before it is added, so a second Awake does not register it
            // twice.
            Event_Module.Del(E_Event_Name.Game_Start.ToString(), On_Game_Start);
            Event_Module.Add(E_Event_Name.Game_Start.ToString(), On_Game_Start);

            Event_Module.Del(E_Event_Name.Transition_Del.ToString(), On_Transition_Del);
            Event_Module.Add(E_Event_Name.Transition_Del.ToString(), On_Transition_Del);


            Event_Module.Del(E_Event_Name.Spawn_Pool_Add.ToString(), On_Spawn_Pool_Add);
            Event_Module.Add(E_Event_Name.Spawn_Pool_Add.ToString(), On_Spawn_Pool_Add);
        }

        private void On_Spawn_Pool_Add()
        {
            Spawn_Pool_Group_List = Spawn_Module.Pool_Group_List;
        }
        /// <summary>
        /// Uses the first pool holder, in list order, whose name contains item as a substring. A
        /// null result means no holder matched, while an empty list means a holder matched but none
        /// of its Item_Action_Sun objects are active.
        /// </summary>
        public List<Item_Action_Sun> Get_Pool_Item(string item)
        {
            List<Item_Action_Sun> list_Sun=new();
          
            foreach (var i in Spawn_Pool_Group_List)
            {
                if (i.name.Contains(item))
                {
                   
                    i.GetComponentsInChildren<Item_Action_Sun>(list_Sun);
                    return list_Sun.FindAll(x => x.gameObject.activeSelf == true);
                }
            }
            
            return null;
                
        }

        private void On_Game_Start()
        {
            float baseTime = Time.time;

            Utilities.Get_Childrens_Component<Transform>(gameObject, true, true);

            // Rebuilt from new Spawn_Data_Base objects each session, so runtime edits from an
            // earlier session do not carry over.
            spawn_Data_List = new List<Spawn_Data_Base>();

            foreach (var spawn_Data_Base in spawn_Data_List_SO.data_List)
            {
                spawn_Data_List.Add(new Spawn_Data_Base(spawn_Data_Base));
            }

            foreach (var i in spawn_Data_List)
            {
                if (i.prefab != null)
                {
                    // The template lives inactive under this manager, with "(Clone)" stripped so
                    // its name matches the pool key. Replacing i.prefab with it means the pools
                    // and Get_Prefab_Clone copy this scene object rather than the asset.
                    GameObject clone = Instantiate(i.prefab, transform);
                    clone.name = clone.name.Replace("(Clone)", "");
                    clone.SetActive(false);

                    i.prefab = clone;
                }

                Spawn_Module.Add_Pool(i, transform);
            }

            // Destroyed creaters compare equal to null in Unity, so they are pruned before Reset
            // is called.
            spawn_Creater_List.RemoveAll(i => i == null);
            foreach (var spawn_Creater in spawn_Creater_List)
            {
                if (spawn_Creater != null)
                {
                    spawn_Creater.Reset();
                }
            }
        }

        private void On_Transition_Del()
        {
            Utilities.Get_Childrens_Component<Transform>(gameObject, true, false);
        }

        #region Spawn API

        /// <summary>
        /// Returns null when no entry has this name or its template is missing; the ! uses
        /// UnityEngine.Object's bool test. The copy is made at the scene root rather than taken
        /// from a pool. Its stripped name still equals the pool key, so handing it to Retrun would
        /// enqueue it into that pool.
        /// </summary>
        public GameObject Get_Prefab_Clone(String prefabName)
        {
            if (!spawn_Data_List?.Find(i => i.name == prefabName)?.prefab) return null;
            GameObject prefab = Instantiate(spawn_Data_List?.Find(i => i.name == prefabName).prefab, null);
            // Each callback field of the template's Character_Base and weapon is assigned onto the
            // clone, so the clone holds the same handlers as the template.
            if (prefab.TryGetComponent(out Character_Base character))
            {
                character.onHurt = spawn_Data_List?.Find(i => i.name == prefabName).prefab
                    .GetComponent<Character_Base>().onHurt;
                character.onDead = spawn_Data_List?.Find(i => i.name == prefabName).prefab
                    .GetComponent<Character_Base>().onDead;
                character.onUpdate = spawn_Data_List?.Find(i => i.name == prefabName).prefab
                    .GetComponent<Character_Base>().onUpdate;
                character.onAtk = spawn_Data_List?.Find(i => i.name == prefabName).prefab
                    .GetComponent<Character_Base>().onAtk;

                character.Weapon.onKill = spawn_Data_List?.Find(i => i.name == prefabName).prefab
                    .GetComponent<Character_Base>().Weapon.onKill;
                character.Weapon.onHit = spawn_Data_List?.Find(i => i.name == prefabName).prefab
                    .GetComponent<Character_Base>().Weapon.onHit;

                // The shooting callbacks are copied only when the clone's weapon is a
                // Weapon_Base_Shoot.
                if (character?.Weapon is Weapon_Base_Shoot)
                {
                    var weapon = character.Weapon as Weapon_Base_Shoot;

                    weapon.onBulletInit = (spawn_Data_List?.Find(i => i.name == prefabName).prefab
                        .GetComponent<Character_Base>().Weapon as Weapon_Base_Shoot)?.onBulletInit;
                    weapon.onAtk_Real = spawn_Data_List?.Find(i => i.name == prefabName).prefab
                        .GetComponent<Character_Base>().Weapon.onAtk_Real;
                    weapon.shoot_Real = spawn_Data_List?.Find(i => i.name == prefabName).prefab
                        .GetComponent<Character_Base>().Weapon.shoot_Real;
                }
            }

            // Built from the clone's data so the new character gets its own values instead of
            // sharing the template's; a clone with no Character_Base (an item) has none.
            Character_Data_Modify character_Data = character ? new Character_Data_Modify(character.data) : null;


            prefab.name = prefab.name.Replace("(Clone)", "");
            // The templates made in On_Game_Start are inactive, so the data copy above is taken
            // before activation. Assigning it after SetActive(true) replaces whatever the
            // activation callbacks left in character.data.
            prefab.SetActive(true);
            if (character) character.data = character_Data;

            // This is the same On_Spawn hook that a pooled hand-out gets.
            if (prefab.TryGetComponent(out I_Pool i_Pool))
            {
                i_Pool.On_Spawn();
            }

            return prefab;
        }

        public GameObject? Get_Prefab_Real(string spawn_Data_Name)
        {
            // Returns the shared template itself, not a copy, so changes made to it carry into
            // later pools and clones.
            return spawn_Data_List?.Find(i => i.name == spawn_Data_Name).prefab;
        }

        //取得Obj名稱的清單
        public static IEnumerable Get_List_Data_Name()
        {
            // Static so it works without a manager instance, as an Odin dropdown source. It reads
            // the first loaded Spawn_Data_Group_SO, and First throws if none is loaded.
            var spawn_Data_List = Resources.FindObjectsOfTypeAll<Spawn_Data_Group_SO>().First().data_List;

            var names = new ValueDropdownList<string>();

            foreach (var spawn_Data_Base in spawn_Data_List)
            {
                names.Add(spawn_Data_Base.name);
            }

            return names;
        }

        public Spawn_Data_Base Get_Spawn_Data(string name)
        {
            // Null when no entry matches. Spawn_Module.Get_Pool passes that null on to Add_Pool,
            // which then builds no pool.
            return spawn_Data_List.Find(i => i.name == name);
        }

        public void Set_Spawn_Data(Spawn_Data_Base data)
        {
            // Every entry with a matching name is updated, but only chance, time_Range and count
            // are copied. The prefab is left alone, and pools already built keep their size
            // because Add_GameObject_Pool sizes them from count_Pool.
            foreach (var spawn_Data in spawn_Data_List)
            {
                if (spawn_Data.name == data.name)
                {
                    spawn_Data.chance = data.chance;
                    spawn_Data.time_Range = data.time_Range;
                    spawn_Data.count = data.count;
                }
            }
        }

        #endregion

        #region Spawn Creater API

        public void Add_Spawn_Creater(Spawn_Creater spawn_Creater)
        {
            // There is no duplicate check, so a creater added twice receives Reset and every
            // setting call twice.
            spawn_Creater_List.Add(spawn_Creater);
        }

        public Spawn_Creater Get_Spawn_Creater(string spawn_Creater_Name)
        {
            // Returns the first creater with that name once destroyed ones are pruned, or null.
            spawn_Creater_List.RemoveAll(s => s == null);

            return spawn_Creater_List?.Find(s => s.Spawn_Creater_Name == spawn_Creater_Name);
        }

        public void Set_Spawn_Creater_Data(string spawn_Creater_Name, List<string> list_Spawn_Data_Name)
        {
            // Unknown creater names are ignored.
            Spawn_Creater spawn_Creater = Get_Spawn_Creater(spawn_Creater_Name);
            if (spawn_Creater != null)
            {
                spawn_Creater.Set_List_Spawn_Data(list_Spawn_Data_Name);
            }
        }

        public void Set_Spawn_Time_Scale(float timeScale)
        {
            // Only an exact 0 sets Stop_Spawn; any other value, negative included, clears it.
            Stop_Spawn = timeScale == 0 ? true : false;
            spawn_Time_Scale = timeScale;

            foreach (Spawn_Creater creater in spawn_Creater_List)
            {
                creater.Set_Spawn_Time_Scale(timeScale);
            }
        }
        public void Set_Spawn_Count(int count)
        {
            // Passed to every registered creater, the same way as Set_Spawn_Time_Scale.
            Spawn_Count = count;
            foreach (Spawn_Creater creater in spawn_Creater_List)
            {
                creater.Spawn_Count_Set(count);
            }
        }
        #endregion

        #region 池物件API

        public GameObject Get(Spawn_Data_Base data, Transform parent = null)
        {
            // The pool key is the template's name. A negative time_retrun leaves the object out
            // until it is returned by hand; time_retrun 3, for example, schedules its return 3
            // seconds later with Attack_Type.other.
            GameObject obj = Get(data.prefab.name, parent);
            if (data.time_retrun >= 0 && obj != null)
            {
                Retrun(obj, data.time_retrun, Attack_Type.other);
            }
            return obj;
        }

        public GameObject Get(string get_Object_Name, float time_Return)
        {
            GameObject _gameObject = Get(get_Object_Name);
            // A negative time_Return hands the object out with no scheduled return, because Retrun
            // ignores it.
            Retrun(_gameObject, time_Return, Attack_Type.other);
            return _gameObject;
        }
        public GameObject Get(GameObject get_Object, float time_Return)
        {
            GameObject _gameObject = Get(get_Object);
            Retrun(_gameObject, time_Return, Attack_Type.other);
            return _gameObject;
        }

        public GameObject Get(string get_Object_Name, Transform parent = null)
        {
            // parent only places a pool holder that is created on demand; the returned object
            // stays under its holder.
            return Spawn_Module.Get_Pool(get_Object_Name, parent);
        }

        public GameObject Get(GameObject get_Object, Transform parent = null)
        {
            return Spawn_Module.Get_Pool(get_Object, parent);
        }

        public void Retrun(GameObject poolGameObject, Attack_Type atk_type)
        {
            Spawn_Module.Return_Pool(poolGameObject, atk_type);
        }

        public void Retrun(GameObject poolGameObject, float time_Return, Attack_Type atk_type)
        {
            if (time_Return >= 0)
            {
                // The timer is a coroutine on GameManager. It keeps running while this manager is
                // disabled, but it stops if GameManager's object is disabled or destroyed.
                Singleton_Mono<GameManager>.Singleton.StartCoroutine(IE_Retrun(poolGameObject, time_Return, atk_type));
            }
        }

        IEnumerator IE_Retrun(GameObject poolGameObject, float time_Return, Attack_Type atk_type)
        {
            // StartCoroutine runs this as far as the first yield at once, so the count is read
            // when Retrun is called. Example: the count is 4 when the timer starts; if the object
            // is returned and handed out again within the delay, the count becomes 5 and the timer
            // exits.
            int get_Count = Spawn_Module.Get_Count(poolGameObject);
            yield return new WaitForSeconds(time_Return);
            // Handed out from its pool again since the timer started: that use is not this
            // timer's to end.
            if (Spawn_Module.Get_Count(poolGameObject) != get_Count) yield break;

            Retrun(poolGameObject, atk_type);
        }

        #endregion
        #region damy
        public void Create_Obj(string _name)
        {     
            Vector3 pos = new Vector3(10, 0, 7);

            // Uses the first spawn entry whose name contains _name and the first pool holder whose
            // name contains it. It stops after that entry even when no holder matches.
            foreach (Spawn_Data_Base spawn_Data_Base in spawn_Data_List)
            {
                if (spawn_Data_Base.name.Contains(_name))
                {
                    foreach (GameObject i in Spawn_Pool_Group_List)
                    {
                        if (i.name.Contains(_name))
                        {
                            for (int j = 0; j < 5; j++)
                            {
                                // Each object goes through Get, so the entry's time_retrun also
                                // schedules its return.
                                GameObject obj = Get(spawn_Data_Base, i.transform);
                                obj.SetActive(true);
                                obj.transform.position = pos;
                            }
                            return;
                        }
                    }
                    return;
                }
            }
        }

        public int Check_count(string pool_name)
        {         
            // Counts the active Character_Base components under the first holder whose name
            // contains pool_name, the holder itself included. Returns 0 when no holder matches.
            foreach (GameObject i in Spawn_Pool_Group_List)
            {
                if (i.name.Contains(pool_name))
                {
                    List<Character_Base> list_Character =new();
                    i.GetComponentsInChildren<Character_Base>(list_Character);
                    
                    return list_Character.FindAll(x => x.gameObject.activeSelf == true).Count;
                }
            }
            return 0;
        }
    
        #endregion
    
    }
}
