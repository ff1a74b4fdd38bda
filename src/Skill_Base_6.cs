/*
 * Makes every bullet from the tag's shooting weapons call Change_Count(1) as it is initialised. It
 * does this by hooking onBulletInit on the prefab's weapon and on each group member's weapon.
 */
using Game.Character;

public class Skill_Base_6 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Singleton_Mono<Game.Spawn.Spawn_Mgr>.Singleton.Get_Prefab_Real(this.info.tag).TryGetComponent(out Character_Base character);
        // The pattern match skips a missing character, a missing weapon and any weapon that is not
        // a Weapon_Base_Shoot. Removing first keeps one registration per weapon.
        if (character?.Weapon is Weapon_Base_Shoot weapon_Base_Shoot)
        {
            weapon_Base_Shoot.onBulletInit.RemoveListener(Skill);
            weapon_Base_Shoot.onBulletInit.AddListener(Skill);
        }
        Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(this.info.tag).ForEach(delegate (Character_Base item)
        {
            character = item;
            if (character?.Weapon is Weapon_Base_Shoot weapon_Base_Shoot)
            {
                weapon_Base_Shoot.onBulletInit.RemoveListener(Skill);
                weapon_Base_Shoot.onBulletInit.AddListener(Skill);
            }
        });
    }
    private void Skill(Weapon_Bullet bullet)
    {
        bullet.Change_Count(1);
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
