/*
 * Attacks the current target when it is within damage_Distance of the owner: targets below level 1
 * are eaten outright, and others take normal damage. With delay set, an eat starts a cooldown that
 * holds the owner in Skill.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Equip;
using Game.Health;
using UnityEngine;

namespace Game.Character
{
    public class Weapon_Base_Execute : Weapon_Base
    {
        [SerializeField] private bool delay;

        protected override void Atk_Description()
        {
            if (target.TryGetComponent(out I_Health c))
            {
                if (Vector3.Distance(owner.transform.position, target.transform.position) <
                    owner.data.final.damage_Distance)
                {
                    // Level 0 targets take the huge hit and raise no onHit; only the normal-damage
                    // branch raises it.
                    if (target.data.final.lv < 1)
                    {
                        // This huge damage value is meant to outweigh any health pool; the eat
                        // counts as a kill.
                        c.Take_Hurt(9.999999E+6f, gameObject, attack_type, null, onKill.Invoke);
                        if (delay)
                        {
                            StartCoroutine(C_CD(owner.data.Set_Final().damage_Rate));
                        }
                    }
                    else
                    {
                        c.Take_Hurt(owner.data.final.damage, gameObject, attack_type, null, onKill.Invoke);
                        onHit?.Invoke(c);
                    }
                }
            }
        }

        /// <summary>
        /// Counts down by frame time; for example, a damage_Rate of 2 at 60 frames per second runs
        /// about 120 frames, each forcing Skill and playing the CD sound.
        /// </summary>
        private IEnumerator C_CD(float time)
        {
            while (time > 0)
            {
                time -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
                owner.State.Switch_State("Skill");
                owner.Sound?.Play_Audio("CD");
            }
        }
    }
}
