/*
 * On a level change, turns this tag's unit type into a variant. It swaps the unlock item's show
 * and icon sprites, switches units to the "Other" state and sets the weapon animation skin. It
 * also adds a modifier for health and damage range, taken from the level's value and lenth and
 * cast to int. The spawn prefab and each unit in the tag's group get the same changes.
 */
using Game.Character;
using Game.Item;
using Game.Skill;
using Game.Spawn;

public class Skill_Base_27 : Skill_Base
{
    protected override void On_Skill_Init()
    {
    }

    protected override bool On_Skill_Release()
    {
        return true;
    }

    protected override void On_Skill_Lv_Change_Re_Data()
    {
        var prefab = Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag);

        prefab.TryGetComponent(out Character_Base target);
        // Both sprites load from "Textures" by names built from SkillName, and the unlock item is
        // looked up with the same key for each.
        Item_Mgr.Singleton.Get_Item_Data("解锁_" + info.tag).Show_Icon = Utilities.Get_Sprite("show_" + SkillName, "Textures");
        Item_Mgr.Singleton.Get_Item_Data("解锁_" + info.tag).icon.Value = Utilities.Get_Sprite("Skill_" + SkillName, "Textures");
        target?.State.Switch_State("Other");
        target?.Weapon.anim_Event.SetSkin("高坚果");
        target?.data.Add_Data_Modify(new Character_Data_Base()
        {
            name = Skill_Name(),
            health = (int)data.Data_Final.value,
            damage_Range = (int)data.Data_Final.lenth,
        });
        var charlist = Character_Mgr.Singleton.Get_Character_Group(info.tag);
        foreach (var character in charlist)
        {

            character?.State.Switch_State("Other");
            character?.Weapon.anim_Event.SetSkin("高坚果");
            if (character is null)
                continue;
            character.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = Skill_Name(),
                health = (int)data.Data_Final.value,
                damage_Range = (int)data.Data_Final.lenth
            });
        }
    }

    protected override void On_Skill_Time() { 
    
    }

    protected override string Skill_Name() => ((E_Skill_Name)int.Parse(GetType().Name.Split("_")[^1])).ToString();
}
