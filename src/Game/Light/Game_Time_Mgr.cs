/*
 * When a scene transition event arrives, the manager collects every Game_Time_Light in the scene
 * and may pick a random time type. It then tells each light to switch and sets the skybox from the
 * material indexed by the time type. A light with no data entries is on only for Moon, or the
 * reverse when flip is set.
 */
using Game;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Light
{
    /// <summary>
    /// 光照时间 - 控制光照 - 挂在光照上
    /// </summary>
    public class Game_Time_Light : MonoBehaviour
    {
        [SerializeField] private bool flip;
        [SerializeField] private List<Game_Time_Light_Data> game_Time_Light_Data_List;
        [SerializeField] private UnityEngine.Light light_Base;
        public void Switch_Light(E_Game_Time_Type e_Game_Time)
        {
            // Each call picks up the Light on the same object; without one, the serialized
            // light_Base is used.
            if (TryGetComponent<UnityEngine.Light>(out var light))
            {
                light_Base = light;
            }
            // Only lights with an empty data list are toggled; with entries present this method
            // changes nothing.
            if (game_Time_Light_Data_List.Count <= 0)
            {
                light_Base.enabled = e_Game_Time == E_Game_Time_Type.Moon;

                if (flip) light_Base.enabled = !light_Base.enabled;
            }
        }
    }
    [System.Serializable]
    public class Game_Time_Light_Data
    {
        public bool active;
        public Color color;
        public float intensity;
        public Vector3 rotation;
        public Game_Time_Light_Data(bool active, Color color, float intensity, Vector3 rotation)
        {
            this.active = active;
            this.color = color;
            this.intensity = intensity;
            this.rotation = rotation;
        }
    }


    /// <summary>
    /// 光照切换 - 全局光照变更 - 持续时间 - 渐变
    /// </summary>
    public class Game_Time_Mgr : Singleton_Mono<Game_Time_Mgr>
    {
        [SerializeField] private List<Game_Time_Light> light_List;
        [SerializeField] private List<Material> material_List;

        [SerializeField] private bool game_Time_Random;
        [SerializeField] private E_Game_Time_Type game_Time_Type;

        protected override void On_Awake()
        {
            // Lights are looked up again on every Transition_Add event, which passes the scene
            // name.
            Event_Module.Add<string>(E_Event_Name.Transition_Add.ToString(), Find_Lights);
        }
        public void Switch_Light()
        {
            if (light_List.Count > 0)
            {
                for (int i = 0; i < light_List.Count; i++)
                {
                    light_List[i]?.Switch_Light(game_Time_Type);
                }
            }
            // The enum value is the material index; for example, value 1 picks material_List[1]
            // when at least two materials exist.
            if (material_List.Count > 0 && (int)game_Time_Type < material_List.Count)
            {
                RenderSettings.skybox = material_List[(int)game_Time_Type];
            }
        }
        void Find_Lights(string scene_Name)
        {
            //! 查找所有光照
            light_List = FindObjectsOfType<Game_Time_Light>().ToList();

            //! 初始化天色
            if (game_Time_Random)
            {
                // Range(0, End) with integers returns 0 or 1, so only the first two time types are
                // ever picked at random.
                game_Time_Type = (E_Game_Time_Type)UnityEngine.Random.Range(0, (int)E_Game_Time_Type.End);
            }
            // Applies the chosen time to the new lights and the skybox.
            Switch_Light();
        }
    }
}
