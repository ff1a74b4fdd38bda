/*
 * Character stat keys marked Game_Data_Type; the same names appear in E_Game_Data at different
 * integer values.
 */
namespace Game.Character
{
    [Game_Data_Type]
    public enum E_Character_Data
    {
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
