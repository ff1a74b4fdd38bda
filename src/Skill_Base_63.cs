/*
 * Release succeeds only when no Enemy-team character is within 0.25 units of this skill's
 * position. When it succeeds, the owner's map tile is marked free.
 */
using Game.Character;

public class Skill_Base_63 : Skill_Base
{
    protected override void On_Skill_Init()
    {
    }
    protected override bool On_Skill_Release()
    {
        // The first enemy found returns false at once with nothing changed. The check is centred
        // on this object, while the tile is taken from the owner's position. If Map_Mgr's
        // singleton is null, the tile step is skipped and release still succeeds.
        foreach (var item in UnityEngine.Physics.OverlapSphere(this.transform.position, 0.25f, 64))
        {
            if (item.TryGetComponent(out Character_Base character_Base))
            {
                if (character_Base.data.normal.team == E_Team.Enemy)
                {
                    return false;
                }
            }
        }
        Singleton_Mono<Map_Mgr>.Singleton?.Set_Map_Tile(this.owner.transform.position, Map_Mgr.tile_Free);
        return true;
    }
    protected override void On_Skill_Lv_Change_Re_Data()
    {
    }
    protected override void On_Skill_Time()
    {

    }

    protected override string Skill_Name()
    {
        string[] strings = this.GetType().Name.Split("_");
        return ((Game.Skill.E_Skill_Name)int.Parse(strings[^1])).ToString();
    }
}
