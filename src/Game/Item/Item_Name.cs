/*
 * Declares the enums that name items, split them into item or skill, group them by plant or combat
 * tag, and name skill slot kinds. The enums sit side by side and do not reference each other.
 */
namespace Game.Item{
    /// <summary>
    /// Every member has an explicit value, running 0 to 78 without gaps, so a new entry needs its
    /// own number. Changing an existing number changes which member any stored integer maps to.
    /// </summary>
    public enum E_Item_Name
    {
        阳光 = 0,
        脑子 = 1,
        血药 = 2,
        empty = 3,

        解锁 = 4,

        /// <summary>
        /// The indentation under each unlock entry only groups the lines visually; the compiler
        /// treats all members as one flat list.
        /// </summary>
        解锁_植物_豌豆射手 = 5,
            增加豌豆射手数量 = 6,
            减少豌豆射手植物冷却 = 7,
            升级豌豆射手Ⅰ = 8,

            攻击穿透 = 9,
            冰冻子弹 = 10,
            火焰子弹 = 11,

            增加豌豆射手生命值 = 12,
            增加豌豆射手攻击距离 = 13,
            升级豌豆射手Ⅱ = 14,

            社交牛逼症 = 15,
            增加豌豆射手攻击力 = 16,

        解锁_植物_太阳花 = 17,
            增加太阳花数量 = 18,
            减少太阳花植物冷却 = 19,
            增加太阳花生命值 = 20,
            升级太阳花Ⅰ = 21,
            
            学医救不了中国人 = 22,
            增加太阳花攻击力 = 23,
            减少太阳花攻击间隔 = 24,
            欧皇附体 = 25,

        解锁_植物_坚果墙 = 26,
            增加坚果墙数量 = 27,
            减少坚果墙植物冷却 = 28,
            增加坚果墙生命值 = 29,
            升级坚果墙Ⅰ = 30,
            
            反弹伤害 = 31,
            坚果墙死亡时造成伤害 = 32,
            
            冰皮坚果 = 33,
            蒜皮坚果 = 34,

        解锁_植物_大嘴花 = 35,
            增加大嘴花数量 = 36,
            减少大嘴花植物冷却 = 37,
            增加大嘴花生命值 = 38,
            增加大嘴花攻击距离 = 39,
            减少大嘴花攻击间隔 = 40,

            张开大嘴 = 41,
            精神污染 = 42,
            消化良好 = 43,

        解锁_植物_土豆地雷 = 44,
            增加土豆地雷数量 = 45,
            减少土豆地雷植物冷却 = 46,
            增加土豆地雷生命值 = 47,
            增加土豆地雷攻击距离 = 48,
            减少土豆地雷攻击间隔 = 49,
            
            再次爆炸 = 50,
            炸出花 = 51,
            增加土豆地雷攻击力 = 52,
        
        解锁_植物_樱桃炸弹 = 53,
            减少樱桃炸弹植物冷却 = 54,
            增加樱桃炸弹生命值 = 55,
            增加樱桃炸弹攻击距离 = 56,
            增加樱桃炸弹攻击力 = 57,
            横向爆炸 = 58,
            纵向爆炸 = 59,

        战斗爽 = 60,
            锻炼身体 = 61,
            
            高速运转的机械 = 62,
            音响 = 63,
            滑铲 = 64,
            
            大力出奇迹 = 65,

            挥击练习 = 66, // 增加伤害
            全垒打 = 67, // 击飞 
            动作如潮 = 68, // 增加移速

        近战强化 = 69,

        瞄准镜 = 70,

            全力开火 = 71, //? 增加点射次数
            榴弹炮 = 72,

            冰霜子弹 = 73,
            爆头 = 74, // 暴击

        枪械强化 = 75,

        V8发动机 = 76,
        
            抢救一下 = 77,
            光合作用 = 78,
            
    }

    /// <summary>
    /// Skill takes the implicit value 1.
    /// </summary>
    public enum E_Item_Type
    {
        Item = 0,
        Skill ,
    }
    
    /// <summary>
    /// After 植物_豌豆射手 = 1 the values count up implicitly: 升级_植物_豌豆射手 is 2, 植物_太阳花 is 3, and so on to
    /// 远程 at 13. Inserting a member in the middle shifts every value after it.
    /// </summary>
    public enum E_Item_Tag
    {
        其他 = 0,

        植物_豌豆射手 = 1,
        升级_植物_豌豆射手,

        植物_太阳花,
        升级_植物_太阳花,

        植物_坚果墙,
        升级_植物_坚果墙,

        植物_大嘴花,

        植物_土豆地雷,

        植物_樱桃炸弹,

        通用,
        
        技能,
        近战,
        远程,   
    }

    /// <summary>
    /// Dave_skill and Plant_skill take the implicit values 1 and 2.
    /// </summary>
    public enum Slot_Type
    {
        other = 0,
        Dave_skill,
        Plant_skill
    }


}
