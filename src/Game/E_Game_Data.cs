/*
 * Keys grouped by name prefix.
 */
namespace Game
{
    /// <summary>
    /// Role：游戏运行可能会修改的数据类型
    /// </summary>
    public enum E_Game_Data
    {
        技能_数值,
        技能_冷却,
        技能_持续,
        技能_间隔,
        技能_长度,
        技能_数量,
        技能_总量,
        技能_类型,

        伤害_类型,

        /// <summary>
        /// From here to 技能_等级, the members match E_Game_Item_Data in order, offset by 9.
        /// </summary>
        道具_指定_价格_倍率,
        道具_指定_数量_上限,
        道具_所有_价格_倍率,
        道具_所有_数量_上限,
        技能_等级,

        /// <summary>
        /// From here to the end, the members match E_Character_Data in order, offset by 14.
        /// </summary>
        攻击_伤害,
        攻击_间隔,
        攻击_范围,
        攻击_距离,

        攻击_近战_倍率,
        攻击_远程_倍率,

        防御_近战_抗性,
        防御_远程_抗性,

        生命_血量_上限,
        生命_血量_恢复,
        生命_血量_恢复_时间,
        生命_血量_恢复_倍率,
    }
}
