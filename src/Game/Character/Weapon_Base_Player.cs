/*
 * Player melee weapon. The swing sound follows Character_Mgr's melee level. A hit finds the first
 * enemy within damage_Distance + 0.1, then damages and knocks back every enemy within 0.5 of that
 * enemy. Knockback strength comes from damage_Bullet_Speed and runs on GameManager, with the
 * target's input off for 0.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Equip;
using Game.Health;
using Game.Spawn;
using UnityEngine;

namespace Game.Character
{
    public class Weapon_Base_Player : Game.Equip.Weapon_Base
    {
        protected override void On_Atk()
        {
            base.On_Atk();
            // Levels 0 and 1 play Atk, level 2 plays dianju, and level 3 adds no sound here.
            if (Character_Mgr.Singleton.player_Weapon_Fight_Lv < 2)
            {
                owner.Sound?.Play_Audio(audio_Data_List_SO?.Get_Audio_Data("Atk"));
            }
            
            if (Character_Mgr.Singleton.player_Weapon_Fight_Lv == 2)
            {
                owner.Sound?.Play_Audio(audio_Data_List_SO?.Get_Audio_Data("dianju"));
            }
            
        }

        protected override void Atk_Description()
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, owner.data.final.damage_Distance + 0.1f,
                LayerMask.GetMask("Character"));

            if (colliders.Length < 1)
            {
                return;
            }

            Vector3 target_Pos = Vector3.zero;
            bool found = false;
            // The first enemy in collider order becomes the strike centre; the owner and its
            // teammates are passed over.
            foreach (Collider i in colliders)
            {
                Character_Base c1;
                if (i.TryGetComponent<Character_Base>(out c1))
                {
                    if (c1.data.normal.team != owner.data.normal.team && c1 != owner)
                    {
                        target_Pos = c1.transform.position;
                        found = true;
                        break;
                    }
                }
            }
            
            // No enemy in reach: nothing is struck (not the world zero).
            if (!found) return;
            // Every enemy within 0.5 of that centre is hit with no damage_Count limit, so a tight
            // cluster takes damage together.
            Collider[] colliders1 = Physics.OverlapSphere(target_Pos, 0.5f, LayerMask.GetMask("Character"));
            if (colliders1.Length < 1)
            {
                return;
            }
            
            foreach (Collider i in colliders1)
            {
                if (i.TryGetComponent(out Character_Base c1) && c1.data.normal.team != owner.data.normal.team && c1 != owner)
                {
                    if (i.TryGetComponent(out I_Health c) && c.Health.enabled)
                    {
                        GameManager.Singleton.StartCoroutine(C_Konck(c1.gameObject));
                        c1.GetComponent<I_Health>().Take_Hurt(owner.data.final.damage, gameObject, attack_type, null,
                            onKill.Invoke);
                        onHit?.Invoke(c1.GetComponent<I_Health>());
                    }
                }
            }
        }
        
        /// <summary>
        /// The base model is set first; for index 2 on an owner whose Data_Name is 戴夫, the model
        /// gets a fixed local position, a -123 degree roll around Z and a Y-flipped scale.
        /// </summary>
        public override void Set_Weapon_Model(int index)
        {
            base.Set_Weapon_Model(index);
            if (index == 2)
            {
                if (owner.Data_Name == "戴夫")
                {
                    model.gameObject.transform.localPosition = new Vector3(0.238f,0,-0.1f);
                    model.gameObject.transform.localRotation = Quaternion.Euler(Vector3.forward * -123);
                    model.gameObject.transform.localScale = new Vector3(1.12f, -1.12f, 1.12f);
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
                // The push is the direction times damage_Bullet_Speed + 1, so a speed of 3 gives a
                // change of 4.
                r.AddForce(temp * owner.data.final.damage_Bullet_Speed + temp, ForceMode.VelocityChange);
            }

            yield return new WaitForSeconds(0.3f);
            if (character.input_Cur)
            {
                character.input_Cur.enabled = true;
            }
        }
    }
}
