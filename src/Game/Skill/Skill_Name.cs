/*
 * Declares the skill names, the skill kinds and the keys used to look up a skill's data values.
 */
namespace Game.Skill
{
    using System;

    /// <summary>
    /// Values are explicit, from 0 to 86. Many names match E_Item_Name but their numbers differ: 解锁
    /// is 1 here and 4 there. A cast between the two enums therefore gives a different member,
    /// while matching by name finds the same one.
    /// </summary>
    public enum E_Skill_Name
    {
        empty = 0,

        解锁 = 1,

        解锁_植物_豌豆射手 = 2,
            增加豌豆射手数量 = 3,
            减少豌豆射手植物冷却 = 4,
            升级豌豆射手Ⅰ = 5,

            攻击穿透 = 6,
            冰冻子弹 = 7,
            火焰子弹 = 8,

            增加豌豆射手生命值 = 9,
            增加豌豆射手攻击距离 = 10,
            升级豌豆射手Ⅱ = 11,

            社交牛逼症 = 12,
            增加豌豆射手攻击力 = 13,

        解锁_植物_太阳花 = 14,
            增加太阳花数量 = 15,
            减少太阳花植物冷却 = 16,
            增加太阳花生命值 = 17,
            升级太阳花Ⅰ = 18,

            学医救不了中国人 = 19,
            增加太阳花攻击力 = 20,
            减少太阳花攻击间隔 = 21,
            欧皇附体 = 22,

        解锁_植物_坚果墙 = 23,
            增加坚果墙数量 = 24,
            减少坚果墙植物冷却 = 25,
            增加坚果墙生命值 = 26,
            升级坚果墙Ⅰ = 27,

            反弹伤害 = 28,
            坚果墙死亡时造成伤害 = 29,

            冰皮坚果 = 30,
            蒜皮坚果 = 31,

        解锁_植物_大嘴花 = 32,
            增加大嘴花数量 = 33,
            减少大嘴花植物冷却 = 34,
            增加大嘴花生命值 = 35,
            增加大嘴花攻击距离 = 36,
            减少大嘴花攻击间隔 = 37,

            张开大嘴 = 38,
            精神污染 = 39,
            消化良好 = 40,

        解锁_植物_土豆地雷 = 41,
            增加土豆地雷数量 = 42,
            减少土豆地雷植物冷却 = 43,
            增加土豆地雷生命值 = 44,
            增加土豆地雷攻击距离 = 45,
            减少土豆地雷攻击间隔 = 46,
            
            DEL看不见 = 47, // 拖尾的残影将周围敌人攻击吸引过来
            再次爆炸 = 48,
            炸出花 = 49,
            增加土豆地雷攻击力 = 50,
        
        解锁_植物_樱桃炸弹 = 51,
            减少樱桃炸弹植物冷却 = 52,
            增加樱桃炸弹生命值 = 53,
            增加樱桃炸弹攻击距离 = 54,
            DEL增加樱桃炸弹攻击间隔 = 55,
            增加樱桃炸弹攻击力 = 56,
            横向爆炸 = 57,
            纵向爆炸 = 58,

        DEL派大星 = 59,

        战斗爽 = 60,
            锻炼身体 = 61,
            DEL增加收集阳光范围 = 62, // 吸铁石
            DEL铁铲 = 63,
            
            高速运转的机械 = 64,
            音响 = 65,
            滑铲 = 66,
            
            一寸长一寸强 = 67,

            唯快不破 = 68, // 增加移速
            全垒打 = 69, // 击飞 

            双击666 = 70,
            DEL剑气 = 71,

        近战强化 = 72,

        瞄准镜 = 73,

            快枪手 = 74, //? 增加点射次数
            开炮 = 75,

            冰霜子弹 = 76,
            爆头 = 77, // 暴击

        枪械强化 = 78,

            惯性漂移 = 79,
            V8发动机 = 80,
            嗜血轮胎 = 81,
            熟练驾驶 = 82,

        载具强化 = 83,
            DEL吸引周围僵尸 = 84,

            抢救一下 = 85,
            光合作用 = 86,
            
    }

    /// <summary>
    /// The four kinds have explicit values 0 to 3, and the enum is marked Serializable.
    /// </summary>
    [Serializable]public enum E_Skill_Type
    {
        ATK = 0,
        DEF = 1,
        CAL = 2 ,
        BUF = 3,
    }

    /// <summary>
    /// The enum is internal, so only this assembly can see it, and its members take implicit values
    /// 0 to 8. The trailing comments give the value type each key holds.
    /// </summary>
    [Game_Data_Type] internal enum E_Skill_Data
    {
        技能_数值, // int / float

        技能_冷却, // float
        技能_持续, // float
        技能_间隔, // float

        技能_长度, // float

        技能_数量, // int
        技能_总量, // int

        /// <summary>
        /// Unlike the numeric keys, these two hold enum values: an E_Skill_Type and a
        /// Health.Attack_Type.
        /// </summary>
        技能_类型, // E_Skill_Type
        伤害_类型, // Health.Attack_Type

    }
}
