/*
 * On init, sets the same excludeLayers mask on the Rigidbody of the tag's prefab and of each
 * character in its group. Those bodies then skip contact with colliders on the masked layers. The
 * level, timer and release hooks do nothing.
 */
using Game.Character;
using UnityEngine;

public class Skill_Base_47 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Character_Base character;

        Singleton_Mono<Game.Spawn.Spawn_Mgr>.Singleton.Get_Prefab_Real(this.info.tag).TryGetComponent(out character);
        Set(character);

        Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(this.info.tag).ForEach(delegate (Character_Base item)
        {
            Set(item);
        });
    }
    /// <summary>
    /// Characters without a Rigidbody are left unchanged. The mask is assigned rather than
    /// combined, so it replaces any earlier excludeLayers value.
    /// </summary>
    private void Set(Character_Base character)
    {
        if (character.TryGetComponent(out Rigidbody rigidbody))
        {
            rigidbody.excludeLayers = 256;
        }
    }
    protected override bool On_Skill_Release()
    {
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
