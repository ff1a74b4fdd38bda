/*
 * When the character's health drops to 50 or below, it switches into its Skill state, and the
 * owner's onSkill then summons one E_Spawn_Name.僵尸_小鬼 and sets once. The summoned character loses
 * input control, is placed beside the owner on the side it faces, and is knocked away with an
 * impulse. It gets its input back after its own animation time. Spawn_Event.onReturn clears once
 * through On_Return, so the skill can be used again.
 */
using Game.Health;
using Game.Spawn;
using UnityEngine;

namespace Game.Character
{
    /// <summary>
    /// 血量低于50%时，会生成小鬼并将其击飞
    /// </summary>
    public class Character_Action_Garguar : MonoBehaviour
    {
        
        #region 引用
        [SerializeField] private Character_Base owner;

        #endregion
        
        
        [SerializeField] private bool once;
        [SerializeField] private Vector3 offset;

        private void Awake()
        {
            if (TryGetComponent(out Character_Base owner))

            {
                this.owner = owner;
                owner.onSkill -= Skill;
                owner.onSkill += Skill;
            }

            if (TryGetComponent(out I_Health health))
            {
                health.Health.onHurt.AddListener(On_Hurt);
            }

            if (TryGetComponent(out Spawn_Event spawn))
            {
                spawn.onReturn.AddListener(On_Return);
            }
        }

        private void On_Hurt(float value)
        {
            // Checked on every hit. once stays false until Skill runs, so repeated hits below the
            // threshold only request the Skill state again.
            if (!once && owner.Health.Health_Per_Cur <= 50)
            {
                owner.State.Switch_State("Skill"); //开始技能
            }
        }

        private void Skill() //召唤小鬼
        {
            if (!once)
            {
                var obj = Spawn_Mgr.Singleton.Get(E_Spawn_Name.僵尸_小鬼.ToString(), null);
                GameManager.Singleton.StartCoroutine(C_Skill(obj));
                once = true;
            }
        }

        private System.Collections.IEnumerator C_Skill(GameObject target)
        {
            //找到孩子目标，让目标不受控
            yield return null;
            if (target.TryGetComponent(out Character_Base character))
            {
                character.input_Cur.enabled = false;
                character.State.Switch_State("Skill"); //开始技能
            }

            // After one more frame the target is moved. x of offset is mirrored by model_Flip and
            // z is dropped: offset (1, 2, 0.5) with a flip of -1 puts it one unit left and two up
            // from this object.
            yield return null;


            //移动到指定位置
            target.transform.position = transform.position + new Vector3(offset.x * owner.model_Flip, offset.y, 0);

            Konck(target);

            owner.Sound?.Play_Audio("Skill");

            // Returns the target to Idle 0.1 s before its animation length runs out.
            yield return new WaitForSeconds(character.State.Anim_Duration_Lenth - 0.1f); //动画播放完毕，时间控制

            character.State.Switch_State("Idle");

            character.input_Cur.enabled = true;
        }

        //击飞孩子对象
        private void Konck(GameObject target)
        {
            if (target.TryGetComponent(out Rigidbody rigid))
            {
                var direct = (rigid.transform.position - owner.transform.position).normalized;
                // The impulse is direct times the bullet speed plus direct itself, so a speed of 5
                // gives an impulse of magnitude 6 pointing away from the owner.
                rigid.AddForce(direct * owner.data.final.damage_Bullet_Speed + direct, ForceMode.Impulse);
            }
        }

        /// <summary>
        /// 恢复技能
        /// </summary>
        private void On_Return()
        {
            once = false;
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(transform.position + offset, 0.5f);
        }
    }
}
