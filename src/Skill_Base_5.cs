/*
 * On init, switches the tag's characters to the animator and skin picked by the skill's quality.
 * It also swaps the unlock item's two icons for sprites named after the skill, and adds a
 * damage_Count modifier from the final value to the prefab and to every group member.
 */
using Game.Character;

public class Skill_Base_5 : Skill_Base
{
    protected override void On_Skill_Init()
    {
        Singleton_Mono<Game.Spawn.Spawn_Mgr>.Singleton.Get_Prefab_Real(this.info.tag).TryGetComponent(out Character_Base character_Base);
        //改变角色阵营图
        Singleton_Mono<Game.Item.Item_Mgr>.Singleton.Get_Item_Data("解锁_" + this.info.tag).Show_Icon = Utilities.Get_Sprite("show_" + this.SkillName, "Textures");
        // The item is found by the prefix-plus-tag key, the same key Skill_Base_52 passes to
        // Skill_Mgr for this tag.
        Singleton_Mono<Game.Item.Item_Mgr>.Singleton.Get_Item_Data("解锁_" + this.info.tag).icon.Value = Utilities.Get_Sprite("Skill_" + this.SkillName, "Textures");
        // quality is one-based: quality 1 picks animator 0 and character_WANDOU_Name[0]. It must
        // therefore be at least 1 and within the array's length.
        character_Base?.Weapon.anim_Event.Switch_Animator(this.info.quality - 1);
        character_Base?.Weapon.anim_Event.SetSkin(Character_Mgr.character_WANDOU_Name[this.info.quality - 1]);

        // Unlike the level-change skills, this modifier is added once at init and reads
        // Set_Data_Final. The (int) cast drops any fraction.
        if (character_Base != null)
        {
            character_Base.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = this.Skill_Name(),
                damage_Count = (int)data.Set_Data_Final().value
            }, false);
        }
        Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(this.info.tag).ForEach(delegate (Character_Base item)
        {
            item?.Weapon.anim_Event.Switch_Animator(this.info.quality - 1);
            item?.Weapon.anim_Event.SetSkin(Character_Mgr.character_WANDOU_Name[this.info.quality - 1]);
            item?.data.Add_Data_Modify(new Character_Data_Base()
            {
                name = this.Skill_Name(),
                damage_Count = (int)data.Set_Data_Final().value
            }, false);
        });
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
