/*
 * Builds the leaderboard panel from the saved Rank_Data list and keeps that list ordered. Each
 * open empties rank_Grid_Group and instantiates one rank_Slot per record, labelled with its
 * 1-based place, score, wave and kills. The clear button empties both the grid and the saved file.
 * Rank_Data.Add loads the list, appends the record, sorts the list and writes it back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.UI.Panel
{
    public class UI_Panel_Rank : UI_Panel_Base
    {
        [SerializeField] private Transform rank_Grid_Group;
        public GameObject rank_Slot;

        public override void On_Init()
        {
            Get_Control<Button>("Button_Close")?.onClick.AddListener(() =>
            {
                UI_Module.Hide_Panel(gameObject);
            });
            Get_Control<Button>("Button_Clear")?.onClick.AddListener(() =>
            {
                // Called with true to remove the grid's existing children; the saved list is emptied too.
                Utilities.Get_Childrens_Component<Transform>(rank_Grid_Group.gameObject, true);
                Rank_Data.Save_List(new List<Rank_Data>());
            });
                
        }
        public override void Open_Panel()
        {
            base.Open_Panel();
            Utilities.Get_Childrens_Component<Transform>(rank_Grid_Group.gameObject, true);
            List<Rank_Data> list = Rank_Data.Load();
            for (int i = 0; i < list.Count; i++)
            {
                // The record at index 0 is labelled "1.", so the top entry of the sorted list is
                // listed first.
                Instantiate(rank_Slot, rank_Grid_Group).GetComponent<UI_Text>().Set_Text(
                    (i + 1) + ". 分数 " + list[i].score + "  第" + list[i].wave + "波  击杀 " + list[i].kill);
            }
        }
    }

    /// <summary>
    /// 排行榜记录 - 存于 SAVE/Rank.Dat，按分数从高到低
    /// </summary>
    [System.Serializable]
    public class Rank_Data
    {
        public const string file_Name = "Rank";
        public int score;
        public int wave;
        public int kill;

        public static List<Rank_Data> Load()
        {
            List<Rank_Data> list = null;
            Save.Save_Module.Try_Load(file_Name, ref list);
            // If Try_Load leaves list null, an empty list is returned, so callers never get null.
            return list ?? new List<Rank_Data>();
        }
        public static void Save_List(List<Rank_Data> list) => Save.Save_Module.Save(file_Name, list, "Rank");
        public static void Add(Rank_Data data)
        {
            List<Rank_Data> list = Load();
            list.Add(data);
            // Sorts by score from high to low, with ties going to the higher wave. For example,
            // score 80, score 50 at wave 5 and score 50 at wave 3 come out in that order, whatever
            // order they were added in.
            list.Sort((a, b) => a.score != b.score ? b.score.CompareTo(a.score) : b.wave.CompareTo(a.wave));
            Save_List(list);
        }
    }
}
