/*
 * Keeps static object pools keyed by prefab name with "(Clone)" stripped. Each key maps to a queue
 * of inactive instances parented under a holder named "POOL_" plus the key, and the holders are
 * listed in Pool_Group_List. Get_Pool dequeues an instance, counts the hand-out, refills the queue
 * when fewer than two remain, then activates the instance and calls On_Spawn. Return_Pool calls
 * On_Return and then either queues, deactivates and reparents the object or, with no pool,
 * destroys it. Pools are made on demand, each Add_Pool raises Spawn_Pool_Add, and Game_Start wipes
 * them all.
 */
using System.Collections.Generic;
using Game.Health;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Spawn
{
    /// <summary>Pool管理器
    /// 調用API: Get_Pool() / Return_Pool() / Add_Pool() / Get_Pool_Count()</summary>
    public class Spawn_Module : Singleton_Static<Spawn_Module>
    {
        /// <summary>
        /// Queues hold only instances that are waiting; handed-out ones are tracked nowhere but
        /// Get_Count_Dic.
        /// </summary>
        static Dictionary<string, Queue<GameObject>> Pool_Group_Dic =
            new Dictionary<string, Queue<GameObject>>();

        static List<GameObject> pool_Group_List = new List<GameObject>();
        public static List<GameObject> Pool_Group_List => pool_Group_List;

        private const string pool_prefixal = "POOL_";

        // How often each object has been handed out, so a timed return can tell a later hand-out.
        static Dictionary<GameObject, int> Get_Count_Dic = new Dictionary<GameObject, int>();
        /// <summary>
        /// Returns 0 for null or destroyed objects, through Unity's bool test, and for objects not
        /// handed out since the last clear.
        /// </summary>
        public static int Get_Count(GameObject obj) => obj && Get_Count_Dic.TryGetValue(obj, out int n) ? n : 0;

        public Spawn_Module()
        {
            // Del before Add keeps a repeated construction from registering Clear_Pool twice.
            Event_Module.Del(E_Event_Name.Game_Start.ToString(), Clear_Pool);
            Event_Module.Add(E_Event_Name.Game_Start.ToString(), Clear_Pool);
        }

        /// <summary>
        /// Destroying a holder also takes the pooled objects still parented under it. Unity carries
        /// out the Destroy calls later in the frame. Clearing Get_Count_Dic restarts every hand-out
        /// count.
        /// </summary>
        private static void Clear_Pool()
        {
            foreach (GameObject i in pool_Group_List)
            {
                Object.Destroy(i);
            }

            pool_Group_List.Clear();

            Pool_Group_Dic.Clear();
            Get_Count_Dic.Clear();
        }
        
        /// <summary>
        /// Returns false only for null data. Each call appends count_Pool + 2 new instances to the
        /// key's queue and creates the queue if it is missing; count_Pool 3 gives 5 instances.
        /// </summary>
        public static bool Add_Pool(Spawn_Data_Base data,Transform parent)
        {
            if(data == null)
            {
                return false;
            }
            // Keyed by prefab name without "(Clone)", as Get_Pool looks it up, so two prefabs with
            // the same name share one queue.
            string name = data.prefab.name.Replace("(Clone)", "");

            Queue<GameObject> pool = new Queue<GameObject>();
            if(Pool_Group_Dic.ContainsKey(name))
            {
                pool = Pool_Group_Dic[name];
                Add_GameObject_Pool(data,pool,parent);
            }
            else
            {
                Add_GameObject_Pool(data,pool,parent);
                Pool_Group_Dic.Add(name,pool);
            }
            // Raised on every call, including refills.
            Event_Module.Cal(E_Event_Name.Spawn_Pool_Add.ToString());
            return true;
        }
       
        public static void Add_Pool(GameObject gameObject, Transform parent)
        {
            // The given object becomes the template, so the new instances copy its current state.
            Add_Pool(new Spawn_Data_Base { prefab = gameObject }, parent);
        }
        
        static void Add_GameObject_Pool(Spawn_Data_Base data, Queue<GameObject> pool, Transform parent)
        {
            string pool_Group_Name = $"{pool_prefixal}{data.prefab.name.Replace("(Clone)", "")}";
            GameObject gameObjectPool = pool_Group_List.Find(i => i.name == pool_Group_Name);

            // When the parent passed in is named like the holder found, that parent is used as the
            // holder.
            if (parent!=null &&gameObjectPool != null&&parent.gameObject.name == gameObjectPool.name)
            {
              gameObjectPool= parent.gameObject;
            }
            if (gameObjectPool == null)
            {
                gameObjectPool = new GameObject();
                gameObjectPool.name = pool_Group_Name;

                // A new holder goes under parent, or under the Spawn_Mgr singleton when no parent
                // is given.
                gameObjectPool.transform.SetParent(parent == null
                    ? Singleton_Mono<Spawn_Mgr>.Singleton.gameObject.transform
                    : parent);

                pool_Group_List.Add(gameObjectPool);
            }

            for(int i = 0; i < data.count_Pool + 2; i++)
            {
                GameObject gameObj = Creat_GameObject(data.prefab,gameObjectPool.transform);
                pool.Enqueue(gameObj);              
            }   
        }

        static GameObject Get_GameObject_From_Pool(string pool_Name)
        {
            GameObject gameObj= null;
            // Unknown names give null and count nothing.
            if(Pool_Group_Dic.ContainsKey(pool_Name))
            {
                gameObj = Pool_Group_Dic[pool_Name].Dequeue();
                Get_Count_Dic[gameObj] = Get_Count(gameObj) + 1;

                // The refill uses the dequeued object as its template while it is still inactive
                // and under its holder, so the copies start inactive in the same holder. With
                // count_Pool 0 a pool starts with 2; the first hand-out leaves 1, and the refill
                // adds 2 for a total of 3.
                if (Pool_Group_Dic[pool_Name].Count < 2)
                {
                    Add_Pool(gameObj, gameObj.transform.parent);
                }
                gameObj.SetActive(true);
                if(gameObj.TryGetComponent(out I_Pool i_Pool))
                {
                    i_Pool.On_Spawn();
                }
                return gameObj;
            }
            return gameObj;
        }

        static GameObject Creat_GameObject(GameObject spawn_Obj,Transform parent)
        {
            GameObject gameObj = Object.Instantiate(spawn_Obj,parent);
            // The name is stripped so it equals the pool key that Return_Pool derives from it.
            gameObj.gameObject.name = gameObj.gameObject.name.Replace("(Clone)", "");
            gameObj.SetActive(false);
            gameObj.transform.SetParent(parent);
            return gameObj;   
        }
       
        public static GameObject Get_Pool(string pool_Name,Transform parent = null)
        {
            pool_Name = pool_Name.Replace("(Clone)", "");
            if(!Pool_Group_Dic.ContainsKey(pool_Name))
            {
                // An unknown name builds its pool from Spawn_Mgr's entry. With no entry, Add_Pool
                // returns false and the result is null.
                if(Add_Pool(Singleton_Mono<Spawn_Mgr>.Singleton.Get_Spawn_Data(pool_Name), parent))
                    Debug.Log($"{"SPAWN_POOL_GET_[" + pool_Name + "]_BUT_CREAT"}");
            }

            return Get_GameObject_From_Pool(pool_Name);
        }
        public static GameObject Get_Pool(GameObject Obj, Transform parent = null)
        {
            // Tries the existing pool first, and pools Obj itself as a template only when nothing
            // came back.
            string pool_Name= Obj.name.Replace("(Clone)", "");
            GameObject obj = Get_GameObject_From_Pool(pool_Name);
            if(obj == null)
            {
                Add_Pool(Obj, parent);
                Debug.Log("SPAWN_POOL_GET_[" + pool_Name + "]_BUT_CREAT");

                obj = Get_GameObject_From_Pool(pool_Name);   
            }    
            return obj;
        }

        /// <summary>
        /// Runs only the On_action hook; the object is neither queued nor deactivated.
        /// </summary>
        public static void return_action(GameObject obj,Attack_Type atk_type)
        {
            if (obj != null && obj.TryGetComponent(out I_Pool i_Pool))
            {
                i_Pool.On_action(atk_type);
            }
        }

        public static void Return_Pool(GameObject obj,Attack_Type atk_type)
        {
            if(obj)
            {
                // The queue is found from the object's name, so an instance that has been renamed
                // is not recognised and is destroyed.
                string pool_Name = obj.gameObject.name.Replace("(Clone)", "");
                
                if(obj.TryGetComponent(out I_Pool i_Pool))
                {
                    // On_Return runs before the object is either queued or destroyed.
                    i_Pool.On_Return(atk_type);
                }
           
                if(Pool_Group_Dic.ContainsKey(pool_Name) )
                {
                    //enqueue
                    Pool_Group_Dic[pool_Name].Enqueue(obj);
                    //set active
                    obj.SetActive(false);
                   
                    // The holder is found by its "POOL_" name.
                    GameObject gameObjectPool = pool_Group_List.Find(i => i.name == pool_prefixal + pool_Name);
                  
                    obj.transform.SetParent(gameObjectPool.transform);
                 
                }
            
                else
                {
                    Debug.Log($"{"SPAWN_POOL_RETURN_[" + obj.gameObject.name + "]_NOT_POOL[" + pool_Name + "]_DESTROY"}");
                    Object.Destroy(obj.gameObject);
                }
            }
        }
        
        public static int Get_Pool_Count(string poolName)
        {
            // Counts only the instances waiting in the queue; an unknown name gives 0.
            if(Pool_Group_Dic.ContainsKey(poolName))
            {
                return Pool_Group_Dic[poolName].Count;
            }
           return 0;
                
        }
        [Event_EnumAttribute]
        public enum E_Event_Name_Spawn
        {
            Spawn_Pool_Add,
            Spawn_Pool_Get,
        }
    }
}
