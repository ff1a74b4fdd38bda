/*
 * Tracks the skill components on its GameObject and the skill data copied from the data group. At
 * awake and on every Game_Start event, it rebuilds the data list, indexes the Skill_Base
 * components by SkillName, disables them, resets those that were set up, and empties the in-use
 * table. After that, Add_Skill puts a skill into use on its first call and raises its level on
 * each later call.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Character;
using Game.UI;
using Game.UI.Panel;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Game.Skill
{
    public class Skill_Mgr : Singleton_Mono<Skill_Mgr>
    {
        [Event_Enum]
        public enum E_Event_Name_Skill
        {
            Skill_Add,
            Skill_Del,
            Skill_Select,
        }

        [SerializeField]
        private Skill_Data_Group_SO skill_Data_Group_SO;

        [ShowInInspector, DisableInEditorMode]
        public Dictionary<string, Skill_Base> dic_Skill_Use = new Dictionary<string, Skill_Base>();
        private Dictionary<string, Skill_Base> dic_Skill_All = new Dictionary<string, Skill_Base>();

        [SerializeField, ShowInInspector, DisableInEditorMode]
        private List<Skill_Data_Info> list_Skill_Data;
        public List<Skill_Data_Info> List_Skill_Data => list_Skill_Data;


        [Button("删除生效技能")]
        private void TEST()
        {
            foreach (Skill_Base clear in this.GetComponents<Skill_Base>().ToList())
            {
                if (clear.SkillName.Contains("解锁"))
                {
                    DestroyImmediate(clear);
                }
            }
        }
        protected override void On_Awake()
        {
            // The reset runs once here and again on each Game_Start event.
            On_Game_Start();
            Event_Module.Add(E_Event_Name.Game_Start.ToString(), On_Game_Start);
        }
        private void On_Game_Start()
        {
            list_Skill_Data.Clear();
            dic_Skill_Use.Clear();
            dic_Skill_All = new Dictionary<string, Skill_Base>();

            //初始化技能数据列表
            foreach (Skill_Data_Info item in skill_Data_Group_SO.data_List)
            {
                list_Skill_Data.Add(new Skill_Data_Info(item));
            }
            //初始化技能列表
            foreach (Skill_Base skill in this.GetComponents<Skill_Base>().ToList())
            {
                // Assigning through the indexer means a second component with the same SkillName
                // replaces the first instead of throwing.
                dic_Skill_All[skill.SkillName] = skill;
            }

            foreach (KeyValuePair<string,Skill_Base> keyValue in dic_Skill_All)
            {
                keyValue.Value.enabled=false;
                // A set-up skill has its init flag cleared, its cooldown listeners dropped, and
                // its cooldown and level set to 0, so the next Add_Skill starts it fresh.
                if(keyValue.Value.init)
                {
                    keyValue.Value.init=false;
                    keyValue.Value.CD_Cur.onValueChange=null;
                    keyValue.Value.CD_Cur.Value=0;
                    keyValue.Value.Lv_Cur=0;
                }
            }


        }
        public void Add_Skill(string skill_Name, Character_Base owner)
        {
            Add_Skill(Get_Skill_All(skill_Name), owner);
        }
        /// <summary>
        /// A null skill, such as an unknown name from the string overload, is ignored. The first
        /// call records the skill, sets its owner and calls Init; each later call adds one to
        /// Lv_Cur. Skill_Add is raised in both cases.
        /// </summary>
        public void Add_Skill(Skill_Base skill, Character_Base owner)
        {
            if (skill == null)
            {
                return;
            }
            if (!dic_Skill_Use.ContainsKey(skill.SkillName))
            {
                dic_Skill_Use.Add(skill.SkillName, skill);
                skill.owner = owner;
                skill.Init();
            }
            else
            {
                Set_Skill_Lv(skill, skill.Lv_Cur + 1);
            }
            Event_Module.Cal(E_Event_Name.Skill_Add.ToString(), skill);
        }
        public void Set_Skill_Lv(Skill_Base skill, int lv)
        {
            // The level is set on the instance held in dic_Skill_All, so the skill's name is
            // expected to be there.
            Get_Skill_All(skill.SkillName).Lv_Cur = lv;
        }
        public Skill_Data_Info Get_Skill_Data(string skillName)
        {
            // Linear search by name; returns null when no entry matches.
            return list_Skill_Data.Find(i => i.name == skillName);
        }
        public Skill_Data_Info Get_Skill_Data(E_Skill_Name skillName)
        {
            return Get_Skill_Data(skillName.ToString());
        }
        public Skill_Base Get_Skill_Use(string Name)
        {
            if (dic_Skill_Use.ContainsKey(Name))
            {
                return dic_Skill_Use[Name];
            }
            return null;
        }
        public List<Skill_Base> Get_Skill_Use_All()
        {
            return dic_Skill_Use.Values.ToList();
        }
        public Skill_Base Get_Skill_All(string skillName)
        {
            if (dic_Skill_All.ContainsKey(skillName))
            {
                return dic_Skill_All[skillName];
            }
            return null;
        }
        public Skill_Base Get_Skill_All(E_Skill_Name skillName)
        {
            return Get_Skill_All(skillName.ToString());
        }
    }
}
