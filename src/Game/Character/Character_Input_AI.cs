/*
 * Drives a computer-controlled character through a NavMeshAgent in FixedUpdate. Each physics step,
 * while a target exists and the owner is walking or rushing, the agent is steered either onto the
 * target or to a point one damage_Distance short of it. When the weapon is ready, the target is
 * checked or searched for again, and In_Atk is set from the distance to it. Enabling or disabling
 * the component turns the agent on or off.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;

namespace Game.Character
{
    /// <summary>
    /// 角色輸入_AI
    /// </summary>
    public class Character_Input_AI : Character_Input
    {
        [SerializeField] private NavMeshAgent agent;
        /// <summary>
        /// 目標是自身
        /// </summary>
        [SerializeField] private bool targetIsOwenr;

        /// <summary>
        /// 跟隨目標
        /// </summary>
        [SerializeField] private bool fllow;
        protected override void On_Awake()
        {
            // The local variable shadows the field, and the field is overwritten only when an
            // agent is found, so otherwise the serialized reference stays.
            if (TryGetComponent(out NavMeshAgent agent))
            {
                this.agent = agent;
            }
        }

        protected override void On_Disable()
        {
            if (agent != null)
            {
                agent.enabled = false;
            }
        }
        protected override void On_Enable()
        {
            if(agent != null && !agent.enabled)
            {
                agent.enabled = true;
            }
        }



        /// <summary>
        /// ai計算
        /// </summary>
        protected override void On_FixedUpdate()
        {
            // The whole step, movement and attack alike, is skipped while the manager has no
            // player.
            if (owner == null || Character_Mgr.Singleton.Player == null)
                return;
            //運行核心
            if (agent != null && target != null) //目標不為null 尋找目標
            {
                agent.speed = owner.data.final.move_Speed;
                if(owner.data.final.move_Speed > 0)
                {
                    // Movement comes from the agent only in the Walk and Rush states, with
                    // rigidbody velocity cleared first. Without fllow, the destination is set back
                    // from the target along the owner-to-target direction. For example, owner at
                    // the origin, target at (10,0,0) and damage_Distance 3 give a destination of
                    // (7,0,0).
                    if(owner.State.State_Cur_Name == "Walk" || owner.State.State_Cur_Name == "Rush")
                    {
                        owner.Rigid.velocity = Vector3.zero;
                        //靠近目標
                        if(fllow)
                            agent?.SetDestination(target.transform.position);
                        else
                            agent?.SetDestination(target.transform.position - new Vector3(Get_Target_Dir().x * owner.data.final.damage_Distance, 0, Get_Target_Dir().y * owner.data.final.damage_Distance));
                    }
                }
                else
                {
                    // A move speed of zero or less sets the destination to the current position,
                    // so the agent stays where it is.
                    agent?.SetDestination(owner.transform.position);
                }
            }
            //攻擊
            if (owner.Weapon != null && owner.Weapon.Atk_Ready) //攻擊準備完成
            {
               
                if (target != null) //目標非null
                {
                    // Beyond range plus a 0.1 margin, the target is dropped but the step
                    // continues, so In_Atk below becomes false.
                    if (Vector3.Distance(owner.transform.position, target.transform.position) > owner.data.final.damage_Distance + 0.1) //目標距離大於傷害距離
                    {
                        target = null;
                    }
                    else if (!target.gameObject.activeSelf) //目標不存在
                    {
                        // Returning here skips the In_Atk update, so In_Atk keeps its value from
                        // the previous step.
                        target = null;
                        return;
                    }
                    else if (target.Health == null || !target.Health.enabled)
                    {
                        target = null;
                    }
                }
                else//目標為null
                {
                    

                    // Non-player teams default to the player before searching. Find_Target
                    // replaces that with the nearest valid hit, keeps the player when there are
                    // hits but none qualify, and clears it when nothing is hit.
                    if (owner.data.normal.team != E_Team.Player)
                    {
                        target = Character_Mgr.Singleton?.Player;
                    }
                    Find_Target();
                }
                //設定目標為自己
                if (targetIsOwenr)
                {
                    // Overrides any choice made above. The distance to itself is zero, so In_Atk
                    // becomes true.
                    target = owner;
                }
                // Updated only while the weapon reports ready. Otherwise In_Atk keeps its last
                // value.
                In_Atk = target == null ? false : Vector3.Distance(owner.transform.position, target.transform.position) <=  owner.data.final.damage_Distance + 0.1;
            }
        }

        protected virtual void FixedUpdate()
        {
            On_FixedUpdate();
            // Set after every AI step whatever happened in it.
            In_Skill = true;
        }
        protected override void On_Update()
        {
        }

        private void Update()
        {
            
            On_Update();
        }

        private void OnDrawGizmos()
        {
            if (target != null)
            {
                // Debug.DrawLine shows in the Scene view, drawing a red line to the current
                // target.
                Debug.DrawLine(transform.position, target.transform.position, Color.red);
            }
        }
    }
}
