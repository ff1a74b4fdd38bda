/*
 * Makes a character summon four dancers around itself on a timer. Update counts skill_Time down
 * and, while Call_Son is false, switches the owner to its Skill state at zero. The owner's onSkill
 * then calls Skill, which spawns the dancers, holds them in the Other state and sets Call_Son so
 * the timer cannot trigger again. A coroutine returns the dancers to Idle after the owner's
 * animation length, and a spawn of this character resets both the timer and Call_Son.
 */
using Game.Health;
using Game.Spawn;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Character
{
    /// <summary>
    /// 定时释放技能，在四周召唤伴舞
    /// </summary>
    public class Character_Action_Dancer : MonoBehaviour
    {
        #region 引用

        [SerializeField] private Character_Base owner;
        [SerializeField] private FloatRange skill_Time = new FloatRange(10, 10);
        [SerializeField] private int offset = 1;

        #endregion


        /// <summary>
        /// 是否开启孩子的生成
        /// </summary>
        public bool Call_Son = false;

        private void OnEnable()
        {
            // Only the flag is cleared here. If skill_Time.x is already at or below zero, the
            // skill starts on the next Update.
            Call_Son = false;
        }

        private void Awake()
        {
            if (TryGetComponent(out Character_Base owner))

            {
                this.owner = owner;
                // Removing before adding keeps Skill from being subscribed twice.
                owner.onSkill -= Skill;
                owner.onSkill += Skill;
            }


            if (TryGetComponent(out Spawn_Event spawn))
                spawn.onSpawn.AddListener(() =>
                {
                    skill_Time.Reset();
                    Call_Son = false;
                });
        }

        private void Update()
        {
            skill_Time.x -= Time.deltaTime;
            if (!Call_Son && skill_Time.x <= 0)
            {
                skill_Time.Reset();
                owner.State.Switch_State("Skill");
            }
        }

        public void Skill()
        {
            Call_Son = true;
            var childrens = new System.Collections.Generic.List<GameObject>();
            for (int i = 0; i < 4; i++)
            {
                var obj = Spawn_Mgr.Singleton.Get_Prefab_Clone(E_Spawn_Name.僵尸_伴舞.ToString());

                //播放生成动画，禁止行为
                if (obj.TryGetComponent(out Character_Base c))
                {
                    c.State.Switch_State("Other");
                    owner.Sound?.Play_Audio("Skill");
                }

                childrens.Add(obj);
            }

            // With offset 1, the four dancers stand one unit to the right, left, front and back of
            // the owner along x and z.
            childrens[0].transform.position = owner.transform.position + new Vector3(offset, 0, 0);
            childrens[1].transform.position = owner.transform.position + new Vector3(-offset, 0, 0);
            childrens[2].transform.position = owner.transform.position + new Vector3(0, 0, offset);
            childrens[3].transform.position = owner.transform.position + new Vector3(0, 0, -offset);

            // Started on GameManager, so deactivating this character does not stop the return to
            // Idle.
            GameManager.Singleton.StartCoroutine(C_Skill(owner.State.Anim_Duration_Lenth, childrens));
        }

        private System.Collections.IEnumerator C_Skill(float time, System.Collections.Generic.List<GameObject> childrens)
        {
            yield return new WaitForSeconds(time);

            foreach (var n in childrens)
            {
                if (n.TryGetComponent(out Character_Base c))
                {
                    c.State.Switch_State("Idle");
                }
            }
        }
    }
}
