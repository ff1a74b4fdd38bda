/*
 * Character names, with 戴夫 first, then the 植物_ members, then the 僵尸_ members.
 */
namespace Game.Character
{
    public enum E_Character_Name
    {
        戴夫,
        植物_豌豆射手,
        植物_太阳花,
        植物_坚果墙,
        植物_大嘴花,
        植物_土豆地雷,
        植物_樱桃炸弹,
        
        僵尸_小鬼,
        僵尸_普通,
        僵尸_铁桶,
        僵尸_撑杆,
        僵尸_伴舞,
        僵尸_坤坤,
        僵尸_巨人,
        僵尸_橄榄球,

        /// <summary>
        /// The bare 装备 member comes first, so every member after it is an 装备_ entry, giving
        /// equipment one contiguous value range.
        /// </summary>
        装备,
        装备_武器_近战_球棍,
        装备_武器_近战_带刺球棍,
        装备_武器_近战_撬棍,

        装备_武器_远程_玩具枪,
        装备_武器_远程_自动步枪,
        装备_武器_远程_加特林,

        装备_武器_移动_购物车,
        装备_武器_移动_轮椅,
        装备_武器_移动_电锯车,

        装备_护甲_铁桶,
    }
}
