/*
 * Gives each hit from the weapons of the tag's characters a chance to spawn a 植物_土豆地雷 object. The
 * chance is this skill's final value, which is read again on every hit.
 */
using Game.Character;
using Game.Health;
using UnityEngine;

public class Skill_Base_48 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Singleton_Mono<Game.Spawn.Spawn_Mgr>.Singleton.Get_Prefab_Real(this.info.tag).TryGetComponent(out Character_Base character);

        // Removing before adding keeps a single registration of Skill when init runs more than
        // once. Characters with no weapon are skipped.
        if (character?.Weapon)
        {
            character?.Weapon.onHit.RemoveListener(Skill);
            character?.Weapon.onHit.AddListener(Skill);
        }

        Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(this.info.tag).ForEach(delegate (Character_Base item)
        {
            character = item;
            if (character?.Weapon)
            {
                character?.Weapon.onHit.RemoveListener(Skill);
                character?.Weapon.onHit.AddListener(Skill);
            }
        });
    }

    /// <summary>
    /// The integer Random.Range(0, 100) returns 0 to 99. A final value of 30 therefore passes on 30
    /// of 100 rolls, 100 or more always passes, and 0 or less never does.
    /// </summary>
    private void Skill(I_Health health)
    {
        // The final value is the percent chance of a mine on each hit.
        if (Random.Range(0, 100) < data.Set_Data_Final().value)
        {
            // The mine is placed at the blast, where the hit target stands.
            Singleton_Mono<Game.Spawn.Spawn_Mgr>.Singleton.Get(Game.Spawn.E_Spawn_Name.植物_土豆地雷.ToString()).transform.position = health.Owner.transform.position;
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
