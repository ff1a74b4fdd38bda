/*
 * Melee area attack: colliders on the Character layer within damage_Distance are checked, and up
 * to damage_Count enemies with enabled health are hurt. Each hit enemy is pushed away from the
 * owner with its input off for 0.3 seconds.
 */
using System.Collections;
using Game.Health;
using UnityEngine;

namespace Game.Character
{
    public class Weapon_Base_Fight : Game.Equip.Weapon_Base
    {
        public float konck_Force;
        
        protected override void Atk_Description()
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, owner.data.final.damage_Distance,
            LayerMask.GetMask("Character"));

            // At least two colliders must be in range; a single collider in range produces no hit.
            if (colliders.Length > 1)
            {
                float count = owner.data.final.damage_Count;

                foreach (Collider i in colliders)
                {
                    if (i.TryGetComponent(out Character_Base c1))
                    {
                        // The count is only checked for characters, so non-character colliders
                        // never use it up.
                        if (count <= 0)
                        {
                            break;
                        }

                        if (i.TryGetComponent(out I_Health c))
                        {
                            if (c1.data.normal.team != owner.data.normal.team && c1 != owner && c.Health.enabled)
                            {
                                // The knockback runs on GameManager, so it can finish even if this
                                // weapon's object is disabled partway through.
                                GameManager.Singleton.StartCoroutine(C_Konck(i.gameObject));
                                c.Take_Hurt(owner.data.final.damage, gameObject, attack_type, null, onKill.Invoke);
                                onHit?.Invoke(c);
                                count--;
                            }
                        }
                    }
                }
            }
        }
        
        private IEnumerator C_Konck(GameObject target)
        {
            if (target.TryGetComponent(out Character_Base character) && character.input_Cur)
            {
                character.input_Cur.enabled = false;
            }
            
            if (target.TryGetComponent(out Rigidbody r))
            {
                Vector3 temp = (r.transform.position - owner.transform.position).normalized;
                // VelocityChange ignores mass; the push is the unit direction times konck_Force +
                // 1, so konck_Force 4 gives a change of 5 units per second, including any height
                // difference.
                r.AddForce(temp * konck_Force + temp, ForceMode.VelocityChange);
            }

            yield return new WaitForSeconds(0.3f);
            if (character.input_Cur)
            {
                character.input_Cur.enabled = true;
            }
        }
    }
}
