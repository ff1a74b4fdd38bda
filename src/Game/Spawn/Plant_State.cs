/*
 * Names what can be spawned and groups it into props, plants and zombies. It also names the wave
 * phases and declares the callbacks for pooled objects, which run on spawn, return and action.
 */
namespace Game.Spawn{

    using System;
    using LitJson;
    using Random = System.Random;
    using Game.Event;
    using Health;
    using Skill;
    using UnityEngine;
    using Sirenix.OdinInspector;

    /// <summary>
    /// 道具_阳光 is 0, the plants take 1 to 6 and the zombies 7 to 14. This order follows the
    /// categories in E_Spawn_Name_Type.
    /// </summary>
    public enum E_Spawn_Name{道具_阳光 = 0,
        植物_豌豆射手, 植物_太阳花, 植物_坚果墙, 植物_大嘴花, 植物_土豆地雷, 植物_樱桃炸弹, 
        僵尸_小鬼, 僵尸_普通, 僵尸_铁桶, 僵尸_撑杆, 僵尸_伴舞, 僵尸_坤坤, 僵尸_巨人, 僵尸_橄榄球
    }
    public enum E_Spawn_Name_Type{
        道具 = 0,
        植物,
        僵尸
    }

    [Event_Enum] public enum Wave_state
    {
        Wave_action = 0,
        Wave_End,
        Wave_Shop,
        Wave_Gap
    }

    /// <summary>
    /// Only On_Spawn takes no argument; the return and action callbacks both receive an
    /// Attack_Type.
    /// </summary>
    public interface I_Pool
    {
        void On_Spawn();
        void On_Return(Attack_Type type);
        void On_action(Attack_Type type);
    }

    
}
