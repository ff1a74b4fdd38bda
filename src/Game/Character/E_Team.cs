namespace Game.Character
{
    /// <summary>
    /// 阵营编号(Character_Data_Base.team): 0 玩家与植物, 1 僵尸
    /// </summary>
    public static class E_Team
    {
        public const int Player = 0;
        public const int Enemy = 1;
    }
}
