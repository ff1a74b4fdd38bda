/*
 * Drives the wave cycle. While active, Update counts a per-wave timer down. When the timer runs
 * out or the kill count reaches zero, it sends the next wave's spawn table to Spawn_Mgr and runs
 * Room_Gap. Room_Gap loads the next timer and kill target, advances wave_Cur, grants a brain
 * reward, stops spawning and kills the remaining zombies, then declares a win or opens the grow
 * panel. Close_Store then opens the store or starts the timed gap. ReCover_Time or
 * Skip_Recover_Time resumes play by setting Time_Rate and the spawn time scale back to 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Audio;
using Game.Character;
using Game.Health;
using Game.Item;
using Game.Item.Description;
using Game.UI;
using Game.UI.Panel;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Spawn
{
    public class Wave_Mgr : Singleton_Mono<Wave_Mgr>
    {
        [SerializeField]
        public int wave_Cur;

        [Header("玩家坚持的波数(胜利波数)")]
        public int Max_Cur;
        [Header("间隔时的 刷怪倍率")]
        public float Time_Rate;
        [Header("间隔时间")]
        public float Gap_Time;
        [Header("几波刷新一次商店")]
        public int Plant_Wave;
        [Header("几波升级敌人")]
        public int Up_Lv_Wave;
        [Header("当前敌人强化倍率")]
        public int Cur_Enemy_Lv;
        [Header("击杀数")]
        public int Kill_Count;
        /// <summary>
        /// The target shown in the kill text.
        /// </summary>
        private int Max_Kill_Count;

        [SerializeField]
        private bool active;
        [SerializeField]
        private FloatRange wave_Rate;
        public Wave_state cur_state;

        public UnityEvent<float> onWaveRateChange;

        [SerializeField]
        private List<Wave_List_Data> list_Wave_List_Data;
        [Header("脑子数量")]
        public int Brain_Max;
        public int Brain_cur;
        public bool Is_Max_Brain;
        public bool Is_Skip_gap;
        public int Sum_Kill_Count;
        //当回合结束
        public bool is_End;
        /// <summary>
        /// When true, Room_Gap stops after its two-second wait, skipping the second zombie clear,
        /// the pickup recall, the win check and the panel; On_Game_Start sets it back to false.
        /// </summary>
        public bool Close_end;
        protected override void On_Awake()
        {
            // Removing before adding keeps each handler registered once, even if On_Awake runs
            // again.
            Event_Module.Del(E_Event_Name.Wave_Done.ToString(), On_Wave_Done);
            Event_Module.Add(E_Event_Name.Wave_Done.ToString(), On_Wave_Done);

            Event_Module.Del(E_Event_Name.Game_Start.ToString(), On_Game_Start);
            Event_Module.Add(E_Event_Name.Game_Start.ToString(), On_Game_Start);

        }

        private void On_Wave_Done()
        {
            UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Grow, E_UI_Panel_Layer.Bot, null);
        }

        /// <summary>
        /// Starts the opening countdown: with x at 1 and Time_Rate at 1, Update runs the timer down
        /// for about a second, and reaching 0 starts wave 1. Kill_Count is set to 1 so that
        /// Updata_Kill_data still posts the text, since it ignores calls once the count is 0.
        /// </summary>
        public void On_Game_Start()
        {
            Sum_Kill_Count = 0;
            active = true;
            Close_end = false;
            wave_Cur = 0;
            Time_Rate = 1f;

            wave_Rate.x = 1;
            Kill_Count = 1;

            Updata_Kill_data(0);
            cur_state = Wave_state.Wave_action;
            // Coroutines started by name are stopped by the same name, so gap timers from an
            // earlier run cannot fire into this one.
            StopCoroutine("ReCover_Time");
            StopCoroutine("Room_Gap");
            GetComponent<Audio_Player>().Play_Audio("");


        }




        private void Update()
        {
            if (!active)
            {
                return;
            }
            // StartCoroutine runs Room_Gap up to its first yield at once, so Re_Wave_Rate resets
            // the timer in this same frame, before the next check.
            if (wave_Rate.x <= 0 || Kill_Count <= 0)
            {
                // The index is wave_Cur before Room_Gap raises it, so this sends the table for the
                // wave about to start: the end of wave 1 sends entry 1, which wave 2 then uses.
                Wave_Active(wave_Cur);
                StartCoroutine("Room_Gap");
            }
            else
            {
                wave_Rate.x -= Time.deltaTime * Time_Rate;
                onWaveRateChange?.Invoke(wave_Rate.Per_Cur);
            }

        }

        public void Updata_Kill_data(int value)
        {
            // Once the count is 0, later calls are ignored and post no text until Re_Wave_Rate
            // refills the count.
            if (Kill_Count > 0)
            {
                Kill_Count += value;
                Event_Module.Cal<string>("Set_Kill_text", "第" + wave_Cur.ToString() + "波 " + Kill_Count.ToString() + "/" + Max_Kill_Count.ToString());
            }
        }

        public void Close_Store()
        {
            // Plant_Wave must not be 0, because the modulo would throw. Example with Plant_Wave 3:
            // after waves 3 and 6 the store opens, and after other waves the timed gap starts.
            if (wave_Cur % Plant_Wave == 0)
            {
                UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Store, E_UI_Panel_Layer.Bot, null);
            }
            else
            {
                StartCoroutine("ReCover_Time");
            }
        }


        //跳过间隔
        public void Skip_Recover_Time()
        {
            // A skip ends its own gap's countdown; the flag tells the HUD's countdown to end too.
            Is_Skip_gap = true;
            // Stops the gap that Close_Store started by name, then applies the same resume steps
            // that end ReCover_Time.
            StopCoroutine("ReCover_Time");
            
            cur_state = Wave_state.Wave_action;
            GetComponent<Audio_Player>().Play_Audio("");
            Singleton_Mono<Spawn_Mgr>.Singleton.Set_Spawn_Time_Scale(1);
            Time_Rate = 1;
        }
        public IEnumerator ReCover_Time()
        {
            // The skip flag is cleared before Gap_Time is broadcast. After the wait, play resumes
            // the same way as in Skip_Recover_Time.
            Is_Skip_gap = false;
            Updata_Kill_data(0);
            
            cur_state = Wave_state.Wave_Gap;
            Event_Module.Cal<float>("Start_Gap_Time", Gap_Time);
            yield return new WaitForSeconds(Gap_Time);
            cur_state = Wave_state.Wave_action;
            GetComponent<Audio_Player>().Play_Audio("");
            Singleton_Mono<Spawn_Mgr>.Singleton.Set_Spawn_Time_Scale(1);
            Time_Rate = 1;

        }
        //一轮波数间隔
        public IEnumerator Room_Gap()
        {
            // Wave_End covers the reward, the zombie clear and the two-second wait. The state
            // becomes Wave_action after the opening countdown and Wave_Shop after later waves,
            // unless the run ends or Close_end is set.
            cur_state = Wave_state.Wave_End;
            // The wave numbered Max_Cur has just ended: the run is won once its end-of-wave clean-up is done.
            bool win = wave_Cur >= Max_Cur;
            // Loads the timer and kill target using the old wave_Cur, so the end of the opening
            // countdown (wave 0) loads entry 0 for wave 1.
            Re_Wave_Rate();
            if (wave_Cur < Max_Cur)
            {
                wave_Cur++;
            }
            Updata_Kill_data(0);
            // Wave 1 follows the opening countdown directly, with no reward, clear or shop.
            if (wave_Cur == 1)
            {

                {

                    cur_state = Wave_state.Wave_action;

                }
            }
            else
            {
                is_End = true;
                //拿脑子
                Item_Data_Base data = Item_Mgr.Singleton.Get_Item_Data(E_Item_Name.脑子.ToString());
                // The brain item's cost_Up range and cost_Mult are read, and their product is
                // passed to Add_Item_Cost.
                Item_Mgr.Singleton?.Add_Item_Cost(E_Item_Name.脑子.ToString(),
                    data.cost_Up.Random * data.cost_Mult);
                //停止刷僵尸
                Singleton_Mono<Spawn_Mgr>.Singleton.Set_Spawn_Time_Scale(0);
                // Freezes the countdown until ReCover_Time or Skip_Recover_Time sets it back to 1.
                Time_Rate = 0;

                if (Singleton_Mono<Character_Mgr>.Singleton.Get_All_Zombie(out var output))
                {
                    foreach (List<Character_Base> item in output)
                    {
                        foreach (Character_Base item1 in item.ToArray()) // a copy: the dead leave their group
                        {
                            item1.Take_Dead(gameObject,Attack_Type.system);
                        }
                    }
                }
                // is_End stays true during these two seconds; the kill pass after the wait catches
                // any zombies still left after the first pass.
                yield return new WaitForSeconds(2);
                is_End = false;
                if(!Close_end)
                {
                    //杀掉所有僵尸
                    if (Singleton_Mono<Character_Mgr>.Singleton.Get_All_Zombie(out var output1))
                    {
                        foreach (List<Character_Base> item in output1)
                        {
                            foreach (Character_Base item1 in item.ToArray()) // a copy: the dead leave their group
                            {
                                item1.Take_Dead(gameObject,Attack_Type.system);
                            }
                        }
                    }

                    //物品回收
                    foreach (Item_Action_Sun a in Singleton_Mono<Spawn_Mgr>.Singleton.Get_Pool_Item("阳光"))
                    {
                        a.Return_pool();
                    }
                    foreach (Item_Action_Sun a in Singleton_Mono<Spawn_Mgr>.Singleton.Get_Pool_Item(E_Item_Name.脑子.ToString()))
                    {
                        a.Return_pool();
                    }
                    // A dead player stops the sequence here, before the win check and the panel.
                    if(Singleton_Mono<Character_Mgr>.Singleton.player_dead)
                    {
                        yield break;
                    }
                    if (win)
                    {
                        // Turning active off stops Update, so no further wave starts after a win.
                        active = false;
                        Event_Module.Cal(E_Event_Name.Game_Win.ToString());
                        yield break;
                    }
                    cur_state = Wave_state.Wave_Shop;
                    UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Grow, E_UI_Panel_Layer.Bot, null);
                }

            }

        }

        private void Re_Wave_Rate()
        {
            // Entries are indexed by wave_Cur, and past the end the last entry repeats: with 5
            // entries, wave 7 uses entry 4. The list must not be empty.
            if (wave_Cur <= list_Wave_List_Data.Count - 1)
            {
                // A null entry keeps the old rate and kill target but still resets the timer.
                if (list_Wave_List_Data[wave_Cur] != null)
                {
                    wave_Rate.y = list_Wave_List_Data[wave_Cur].rate;
                    Max_Kill_Count = list_Wave_List_Data[wave_Cur].kill_Count;
                    Kill_Count = Max_Kill_Count;
                }

                wave_Rate.Reset();
            }
            else
            {
                wave_Rate.y = list_Wave_List_Data[list_Wave_List_Data.Count - 1].rate;
                Max_Kill_Count = list_Wave_List_Data[list_Wave_List_Data.Count - 1].kill_Count;
                Kill_Count = Max_Kill_Count;
                wave_Rate.Reset();

            }
        }

         private void Wave_Active(int wave_Index)
         {
             Brain_cur = 0;
             Is_Max_Brain = false;
             // Same clamp as in Re_Wave_Rate: an index at or past the last entry uses the last
             // entry.
             if (wave_Index >= list_Wave_List_Data.Count - 1)
             {
                 wave_Index = list_Wave_List_Data.Count - 1;
             }
            List<Spawn_Data_Base> list_spw = new List<Spawn_Data_Base>();
            for (int i = 0; i < list_Wave_List_Data[wave_Index].list_Wave.Count; i++)
            {
                Spawn_Data_Base data = Singleton_Mono<Spawn_Mgr>.Singleton.Get_Spawn_Data(list_Wave_List_Data[wave_Index].list_Wave[i].name);
                if (data != null)
                {
                    // Each spawn type is a copy of Spawn_Mgr's data, with this wave's count range
                    // from 0 to count, its spawn chance and spawn time range, and time_retrun set
                    // to -1. Names that Spawn_Mgr does not know get no data but are still sent to
                    // the "Enemy" creator below.
                    data = new Spawn_Data_Base(data)
                    {
                        count = new FloatRange(0, list_Wave_List_Data[wave_Index].list_Wave[i].count),
                        chance = list_Wave_List_Data[wave_Index].list_Wave[i].Spwn_rate,
                        time_Range = list_Wave_List_Data[wave_Index].list_Wave[i].spwn_time,
                        time_retrun = -1,
                    };
                    list_spw.Add(data);
                    Singleton_Mono<Spawn_Mgr>.Singleton.Set_Spawn_Data(data);
                }

            }
            // Afterwards only the chosen entry is marked active.
            foreach (Wave_List_Data item in list_Wave_List_Data)
            {
                item.active = false;
            }
            list_Wave_List_Data[wave_Index].active = true;

            List<string> list_spw_name = new List<string>();
            foreach (Wave_Data data in list_Wave_List_Data[wave_Index].list_Wave)
            {
                list_spw_name.Add(data.name);
            }
            Singleton_Mono<Spawn_Mgr>.Singleton.Set_Spawn_Creater_Data("Enemy", list_spw_name);
        }

        public void UP_Lv_enemy(string name)
        {
            // Reads the component from the prefab that Spawn_Mgr returns; c is null when the
            // prefab has none, and then nothing is added.
            if (Singleton_Mono<Spawn_Mgr>.Singleton.Get_Prefab_Real(name).TryGetComponent(out Character_Base c))
            {
                Debug.Log(c.data.final.name);
            }
            if (c != null)
            {
                // The modifier adds 30% of the current final health and damage and 20% of the move
                // speed, so health 100 gains 30. Its name carries wave_Cur, so each wave's boost
                // has its own name.
                c.data.Add_Data_Modify(new Character_Data_Base
                {
                    name = "强化+" + wave_Cur.ToString(),
                    health = c.data.final.health * 0.3f,
                    move_Speed = c.data.final.move_Speed * 0.2f,
                    damage = c.data.final.damage * 0.3f,
                });
            }

        }

        public void Skip_wave()
        {

            // Acts only during Wave_action, and it sets the countdown back to 1 instead of ending
            // it.
            if (cur_state == Wave_state.Wave_action)
            {
                wave_Rate.x = 1;
            }


        }


        public void Get_Brain(int count)
        {
            // When the cap would be passed, Brain_cur is clamped to the cap. Otherwise it rises by
            // count.
            if (Brain_cur + count > Brain_Max)
            {
                // Is_Max_Brain is set only here. With a cap of 10 and 8 held, adding 2 reaches 10
                // through the else branch and leaves the flag false, while adding 3 clamps to 10
                // and sets it.
                Brain_cur = Brain_Max;
                Is_Max_Brain = true;
            }
            else
            {
                Brain_cur += count;
            }
        }
    }
    [Serializable]
    public class Wave_List_Data
    {
        public List<Wave_Data> list_Wave;
        /// <summary>
        /// The wave's countdown length, copied into wave_Rate.y.
        /// </summary>
        public float rate;
        public bool active;
        /// <summary>
        /// The number of kills that ends the wave before its countdown runs out.
        /// </summary>
        public int kill_Count;
    }
    [Serializable]
    public class Wave_Data
    {
        [ValueDropdown(nameof(Get_Data_List_Name))]
        public string name;
        public int count;
        public FloatRange spwn_time;
        public FloatRange Spwn_rate;
        public float delay;
        /// <summary>
        /// Editor dropdown source: it takes the first loaded Spawn_Data_Group_SO and lists its
        /// entry names, and First throws when none is loaded.
        /// </summary>
        public static IEnumerable Get_Data_List_Name()
        {
            List<Spawn_Data_Base> data_Bases = Resources.FindObjectsOfTypeAll<Spawn_Data_Group_SO>().First().data_List;
            ValueDropdownList<string> list = new ValueDropdownList<string>();
            foreach (Spawn_Data_Base item in data_Bases)
            {
                list.Add(item.name);
            }
            return list;
        }
    }

}
