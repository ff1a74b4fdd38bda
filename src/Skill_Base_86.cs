/*
 * Passive skill that heals the player by the level's value each time the player's take_Sum event
 * fires. It subscribes once, at init.
 */
using Game.Character;
using Game.Skill;


public class Skill_Base_86 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Singleton_Mono<Character_Mgr>.Singleton.Player.take_Sum.AddListener(skill);
    }

    private void skill()
    {
        // The value is read at each event, so later levels take effect without subscribing again.
        Singleton_Mono<Character_Mgr>.Singleton.Player.Health.Heal(data.Set_Data_Final().value);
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
        string[] array = GetType().Name.Split("_");
        return $"{(E_Skill_Name)int.Parse(array[^1])}";
    }
}
