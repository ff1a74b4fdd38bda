/*
 * Spawns prefabs at random points in a box around a spawn transform, each on its own timer. Reset
 * draws one countdown for each spawn data entry, at the same index. Update counts these down, and
 * at zero spawns that entry's batch through the base class, then draws a new countdown.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Game.Spawn
{
    public class Spawn_Creater_Range : Spawn_Creater
    {
        [SerializeField]
        List<float> spawn_Time;
        public Vector3 spawn_Pos_Range = new Vector3(2, 0, 2);

        public int Max_Spawn_Count = 0;
        protected override void Start()
        {
            base.Start();
            Reset();
        }
        public override void Reset()
        {
            base.Reset();
            // Clearing first keeps exactly one timer per entry when Reset runs again.
            spawn_Time.Clear();
            for (int i = 0; i < spawn_Data_List.Count; i++)
            {
                spawn_Time.Add(spawn_Data_List[i].time_Range.Random);
            }
        }
        public override Vector3 Set_Spawn_Pos()
        {
            // Each axis is uniform within center plus or minus range; for example, x 5 with range
            // 2 gives 3 to 7.
            spawn_Pos = new Vector3(Random.Range(spawn_Trans.position.x - spawn_Pos_Range.x, spawn_Trans.position.x + spawn_Pos_Range.x), Random.Range(spawn_Trans.position.y - spawn_Pos_Range.y, spawn_Trans.position.y + spawn_Pos_Range.y), Random.Range(spawn_Trans.position.z - spawn_Pos_Range.z, spawn_Trans.position.z + spawn_Pos_Range.z)
            );
            return spawn_Pos;
        }
        void Update()
        {
            for (int i = 0; i < spawn_Time.Count; i++)
            {
                if (spawn_Time[i] <= 0)
                {
                    if (i > spawn_Data_List.Count - 1)
                    {
                        return;
                    }
                    if (spawn_Data_List[i].prefab == null)
                    {
                        // Both lists drop the entry so that timers stay matched to data by index.
                        spawn_Time.Remove(spawn_Time[i]);
                        spawn_Data_List.Remove(spawn_Data_List[i]);

                    }
                    else
                    {
                        // count.y sets the batch size.
                        for (int count = 0; count < spawn_Data_List[i].count.y; count++)
                        {
                            Set_Spawn_Pos();
                            Creat(i);
                            spawn_Time[i] = spawn_Data_List[i].time_Range.Random;
                        }
                    }
                }
                else
                {
                    // Spawn_Time_Scale scales how fast every countdown runs.
                    spawn_Time[i] -= Time.deltaTime * Spawn_Time_Scale;
                }
            }
        }
        void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            // Doubled because the cube takes its full size while the range holds half-extents.
            Gizmos.DrawWireCube(spawn_Trans == null ? transform.position : spawn_Trans.position, spawn_Pos_Range * 2);
        }
    }
}
