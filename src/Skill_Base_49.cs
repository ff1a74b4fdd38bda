/*
 * Every kill by a weapon of the tag's characters spawns four 道具_阳光 objects. All four are placed at
 * the position of the Character_Base that the onKill event passes in. The other hooks do nothing.
 */
using Game.Character;
using Game.Health;

public class Skill_Base_49 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Singleton_Mono<Game.Spawn.Spawn_Mgr>.Singleton.Get_Prefab_Real(this.info.tag).TryGetComponent(out Character_Base character);

        // RemoveListener before AddListener keeps Skill registered once per weapon even if init
        // repeats. Characters without a weapon are skipped.
        if (character?.Weapon)
        {
            character?.Weapon.onKill.RemoveListener(Skill);
            character?.Weapon.onKill.AddListener(Skill);
        }

        Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(this.info.tag).ForEach(delegate (Character_Base item)
        {
            character = item;
            if (character?.Weapon)
            {
                character?.Weapon.onKill.RemoveListener(Skill);
                character?.Weapon.onKill.AddListener(Skill);
            }
        });
    }

    private void Skill(I_Health health, Character_Base character)
    {
        // The integer Random.Range(0, 100) returns 0 to 99, which is always below 100, so this
        // test always passes and every kill spawns the objects.
        if (UnityEngine.Random.Range(0, 100) < 100)
        {
            for (int i = 0; i < 4; i++)
            {
                Singleton_Mono<Game.Spawn.Spawn_Mgr>.Singleton.Get(Game.Spawn.E_Spawn_Name.道具_阳光.ToString()).transform.position = character.transform.position;
            }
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
