/*
 * Attack sources passed to I_Health's Take_Hurt and Take_Dead, grouped as player, named attackers,
 * zombie, system and other.
 */
namespace Game.Health
{
    public enum Attack_Type
    {
        player_fight,
        player_shoot,
        player_Move,
        
        wandou,
        shirhua,
        tudou_dilei,
        yintao_zhadan,
        skill_hauchan,
        taiyanhua,

        jianguoqiang,
        chucaiche,

        zombie,

        system,

        other
    }
}
