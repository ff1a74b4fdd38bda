/*
 * Asks whether to record the finished run. Saving adds a Rank_Data built from GameManager and
 * Wave_Mgr values to the leaderboard. Closing raises Game_End before hiding the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.UI.Panel
{
    public class UI_Panel_Rank_Save : UI_Panel_Base
    {
        public override void On_Init()
        {
            Get_Control<Button>("Button_Save")?.onClick.AddListener(Save_Rank_Data);
            Get_Control<Button>("Button_Close")?.onClick.AddListener(Game_End);
        }
        /// <summary>
        /// Only the close path raises Game_End; saving hides the panel without raising it.
        /// </summary>
        private void Game_End()
        {
            Event_Module.Cal(E_Event_Name.Game_End.ToString());
            UI_Module.Hide_Panel(this);
        }
        #region 排行榜存储
        /// <summary>
        /// Adds this run (score, wave, kills) to the leaderboard file and hides this panel.
        /// </summary>
        private void Save_Rank_Data()
        {
            Rank_Data.Add(new Rank_Data
            {
                score = GameManager.Game_Score,
                wave = Singleton_Mono<Spawn.Wave_Mgr>.Singleton.wave_Cur,
                kill = Singleton_Mono<Spawn.Wave_Mgr>.Singleton.Sum_Kill_Count,
            });
            UI_Module.Hide_Panel(this);
        } 
        #endregion
    }
}
