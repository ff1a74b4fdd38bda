/*
 * Keeps the skill slot UI in step with game events. Awake subscribes to game new, game start done,
 * skill add and skill select, removing each handler first so it is registered only once, then runs
 * the first two handlers directly. Game new empties the slot list. Start done and skill add create
 * one slot per distinct skill name, and selecting a slot clears the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Character;
using Game.Skill;
using UnityEngine;

public class Skill_UI_Show : MonoBehaviour
{
    [SerializeField] private Skill_UI_Slot skill_UI_Slot_Prefab;
    [SerializeField] private GameObject skill_UI_Slot_Group_Passive;
    [SerializeField] private GameObject skill_UI_Slot_Group_Active;
    [SerializeField] private List<Skill_UI_Slot> list_Skill_UI_Slot;
    private void Awake()
    {
        //重载游戏
        Event_Module.Del(E_Event_Name.Game_New.ToString(), On_Game_New);
        Event_Module.Add(E_Event_Name.Game_New.ToString(), On_Game_New);
        //游戏开始完成
        Event_Module.Del(E_Event_Name.Game_Start_Done.ToString(), On_Game_Start_Done);
        Event_Module.Add(E_Event_Name.Game_Start_Done.ToString(), On_Game_Start_Done);

        Event_Module.Del<Skill_Base>(E_Event_Name.Skill_Add.ToString(), Add_Skill_UI_Slot);
        Event_Module.Add<Skill_Base>(E_Event_Name.Skill_Add.ToString(), Add_Skill_UI_Slot);


        Event_Module.Del<Skill_UI_Slot>(E_Event_Name.Skill_Select.ToString(), On_Skill_Select);
        Event_Module.Add<Skill_UI_Slot>(E_Event_Name.Skill_Select.ToString(), On_Skill_Select);

        On_Game_New();
        On_Game_Start_Done();

    }

    private void On_Game_New()
    {
        skill_UI_Slot_Group_Active.Get_Childrens_Component<Transform>(true, true);
        skill_UI_Slot_Group_Passive.Get_Childrens_Component<Transform>(true, true);
        list_Skill_UI_Slot.Clear();
    }

    private void On_Game_Start_Done()
    {
        foreach (Skill_Base skill_Base in Singleton_Mono<Skill_Mgr>.Singleton.Get_Skill_Use_All())
        {
            Add_Skill_UI_Slot(skill_Base);
        }
    }

    private void Add_Skill_UI_Slot(Skill_Base skill)
    {
        // Find returns a Unity object, so ! is true when no slot yet holds a skill with the same
        // Info.name.
        if (skill != null && !list_Skill_UI_Slot.Find(i => i.Skill.Info.name == skill.Info.name))
        {
            if (skill.Info == null)
                return;

            // Only 解锁 skills or active skills get a slot. Passive ones go under the passive group
            // and the rest under the active group.
            if ((skill.Info.name.Contains($"{E_Skill_Name.解锁}") || !skill.Info.passive))
            {
                Skill_UI_Slot slot = Instantiate(skill_UI_Slot_Prefab,
                    skill.Info.passive ? skill_UI_Slot_Group_Passive.transform : skill_UI_Slot_Group_Active.transform);
                list_Skill_UI_Slot.Add(slot);
                slot.Init(skill);

                //召唤物图标处理
                if (!skill.Info.passive)
                {
                    // Active skills show a sprite from Textures named show_ plus the skill name,
                    // and hide the cost display.
                    slot.skill_Icon.sprite = ("show_" + skill.Info.name).Get_Sprite("Textures");
                    slot.skill_Cost_UI.SetActive(false);
                }
            }
        }
    }

    private void On_Skill_Select(Skill_UI_Slot slot)
    {
        if (slot == null)
            return;
        foreach (Skill_UI_Slot _slot in list_Skill_UI_Slot)
        {
            // Clears active on every other slot; the selected slot's own flag is left unchanged.
            if (_slot != slot)
                _slot.active = false;
        }
    }
}
