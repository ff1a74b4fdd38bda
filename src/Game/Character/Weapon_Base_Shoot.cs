/*
 * Ranged weapon that fires bursts. Each attack starts a coroutine on the owner that spawns up to
 * damage_Count pooled bullets from bullet_Pos, aiming each one at the owner's current target.
 * Sounds follow Character_Mgr's ranged level, and Set_Bullet_Pos moves the muzzle point per level.
 * Spawned Weapon_Bullet or Weapon_Bullet_Besier objects are initialised and wired to this weapon's
 * events.
 */
using System.Collections;
using Game.Health;
using Game.Spawn;
using UnityEngine;

namespace Game.Character
{
    public class Weapon_Base_Shoot : Game.Equip.Weapon_Base
    {
        [SerializeField] private GameObject bullet;
        [SerializeField] private Transform bullet_Pos;

        /// <summary>
        /// Swaps the bullet prefab; with a null prefab, Atk_Description starts no burst.
        /// </summary>
        public void Set_Bullet(GameObject weapon_Bullet)
        {
            bullet = weapon_Bullet;
        }

        /// <summary>
        /// Levels 0 to 2 each have a muzzle position; any other level leaves it where it is.
        /// </summary>
        public void Set_Bullet_Pos(int lV)
        {
            switch (lV)
            {
                case 0:
                    bullet_Pos.localPosition = new Vector3(0.3f, 0.13f, 0);
                    break;
                case 1:
                    bullet_Pos.localPosition = new Vector3(0.56f, 0.13f, 0);
                    break;
                case 2:
                    bullet_Pos.localPosition = new Vector3(0.56f, 0.14f, 0);
                    break;
                
            }
        }

        protected override void On_Atk()
        {
            base.On_Atk();
            // Level 0 plays Atk and level 2 plays Shoot, once per burst; level 1 plays AK on each
            // shot inside C_Atk.
            if (Character_Mgr.Singleton.player_Weapon_Shoot_Lv == 0)
            {
                owner.Sound?.Play_Audio(audio_Data_List_SO?.Get_Audio_Data("Atk"));
            }

            if (Character_Mgr.Singleton.player_Weapon_Shoot_Lv == 2)
            {
                owner.Sound?.Play_Audio(audio_Data_List_SO?.Get_Audio_Data("Shoot"));
            }
        }

        protected override void Atk_Description()
        {
            if (bullet != null)
            {
                // The burst runs on the owner, so it keeps going if this weapon's object is
                // disabled.
                owner.StartCoroutine(C_Atk());
            }
        }

        private IEnumerator C_Atk()
        {
            // The final data is read once, so the burst's count and pace are fixed when it starts.
            Character_Data_Base data = owner.data.Set_Final();
            for (int i = 0; i < data.damage_Count; i++)
            {
                // With no target, both the shot and its wait are skipped, so the remaining skipped
                // shots pass in the same frame.
                if (owner.input_Cur.Target == null)
                {
                    continue;
                }

                if (Character_Mgr.Singleton.player_Weapon_Shoot_Lv == 1)
                {
                    owner.Sound?.Play_Audio(audio_Data_List_SO?.Get_Audio_Data("AK"));
                }

                GameObject temp = Spawn_Mgr.Singleton.Get(bullet);
                // Without a muzzle transform, the weapon's own transform is used from then on.
                if (bullet_Pos == null)
                {
                    bullet_Pos = transform;
                }

                temp.transform.position = bullet_Pos.position;
                if (temp.TryGetComponent(out Weapon_Bullet c))
                {
                    // Added on every shot; the bullet clears it when it goes back to its pool.
                    c.onInit += onBulletInit.Invoke;
                    if (owner.input_Cur.Target != null)
                    {
                        c.Init(owner, owner.input_Cur.Target.transform, owner.data.normal.team, attack_type, 1);
                    }
                    else
                    {
                        Vector3 temp1 = new Vector3((owner.transform.position - bullet_Pos.position).x, 0,
                            (owner.transform.position - bullet_Pos.position).z);
                        c.Init(owner, temp1 * 10, owner.data.normal.team, attack_type, 1);
                    }

                    // onHit is also added on every shot, the same way as onInit.
                    c.onHit += onHit.Invoke;
                }
                else
                {
                    if (temp.TryGetComponent(out Weapon_Bullet_Besier c1))
                    {
                        if (owner.input_Cur.Target != null)
                        {
                            c1.Init(owner, owner.input_Cur.Target.transform, owner.data.normal.team, attack_type, 1);
                        }
                        else
                        {
                            Vector3 temp1 = new Vector3((owner.transform.position - bullet_Pos.position).x, 0,
                                (owner.transform.position - bullet_Pos.position).z);
                            c1.Init(owner, temp1 * 10, owner.data.normal.team, attack_type, 1);
                        }

                        c1.onHit += onHit.Invoke;
                    }
                }


                onAtk_Real?.Invoke(target, transform.position);
                shoot_Real?.Invoke(transform.position);
                // Shots are spaced so the burst fits in 80% of damage_Rate; for example, a
                // damage_Rate of 1 and a damage_Count of 4 give 0.2 second gaps.
                yield return new WaitForSeconds(data.damage_Rate * 0.8f / data.damage_Count);
            }
        }
    }
}
