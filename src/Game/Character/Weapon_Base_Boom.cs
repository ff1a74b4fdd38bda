/*
 * Runs a one-shot explosive carried by a character. Update moves the owner into Skill when the
 * attack is ready, then into Atk once it is set off. The attack hurts characters around it and
 * then kills the owner. With time_Event set, readiness alone sets it off; otherwise the skin is
 * switched and a target is needed.
 */
using Game.Equip;
using Game.Health;
using Game.Spawn;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Character
{
    public class Weapon_Base_Boom : Weapon_Base
    {
        [SerializeField] private bool time_Event;

        public GameObject vfx;

        [SerializeField] private GameObject vfx_Pos;

        public float Count;

        protected override void Update()
        {
            base.Update();
            if (Data == null)
            {
                return;
            }

            if (Atk_Ready && owner.State.State_Cur_Name != "Atk")
            {
                owner.State.Switch_State("Skill");
                if (time_Event == false)
                { 
                    anim_Event.SetSkin("土豆雷");
                }
            }

            // && binds before ||, so this reads as (time_Event and ready) or a target exists;
            // either way the switch to Atk only happens from Skill.
            if (time_Event && Atk_Ready || owner.input_Cur.Target != null)
            {
                if (owner.State.State_Cur_Name == "Skill")
                {
                    owner.State.Switch_State("Atk");
                }
            }
        }

        /// <summary>
        /// The radius is damage_Distance in timed mode and damage_Range otherwise. At most
        /// damage_Count targets are hurt, skipping the owner and its team. Health objects without a
        /// Character_Base are hurt whatever their team.
        /// </summary>
        protected override void Atk_Description()
        {
            Count = owner.data.final.damage_Count;
            Collider[] colliders = Physics.OverlapSphere(transform.position,
                time_Event ? owner.data.final.damage_Distance : owner.data.final.damage_Range, LayerMask.GetMask("Character"));
            // Listeners get the weapon name and every collider found, before any filtering.
            Event_Module.Cal<string, Collider[]>("Boom_Count", name, colliders);
            foreach (Collider i in colliders)
            {
                if (Count <= 0)
                {
                    break;
                }
                
                if (i.TryGetComponent(out I_Health c))
                {
                    if (i.TryGetComponent(out Character_Base temp_C))
                    {
                        if (temp_C.data.normal.team == owner.data.normal.team || temp_C == owner)
                        {
                            continue;
                        }
                    }
                    
                    c.Take_Hurt(owner.data.final.damage, gameObject, attack_type, null, onKill.Invoke);
                    onHit?.Invoke(c);
                    Count--;
                }
            }

            if (vfx != null)
            {
                GameObject temp = Instantiate(vfx);
                temp.transform.position = vfx_Pos.transform.position;
                Spawn_Mgr.Singleton.Retrun(temp, 3, Attack_Type.other);
            }

            // The owner goes to Dead and its death event is raised with Attack_Type.other, so each
            // carrier explodes once.
            owner.State.Switch_State("Dead");
            owner.Health?.onDead?.Invoke(Attack_Type.other);
        }
    }
}
