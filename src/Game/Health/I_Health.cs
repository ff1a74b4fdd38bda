/*
 * Contract for damageable objects: an owner and a Health_Base, Take_Hurt to apply damage from an
 * attacker, and Take_Dead to record the killer.
 */
using Game.Character;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Health
{
    public interface I_Health
    {
        /// <summary>
        /// Role:获取所有者(GameObject)
        /// </summary>
        GameObject Owner { get; }
        Health_Base    Health { get; }
        /// <summary>
        /// onHurt and onKill default to null, so callers may omit them; onKill also receives a
        /// Character_Base.
        /// </summary>
        void Take_Hurt(float damage, GameObject atker, Attack_Type type, UnityAction<I_Health> onHurt = null, UnityAction<I_Health, Character_Base> onKill = null);

        void Take_Dead(GameObject killer, Attack_Type attack_type);
    }
}
