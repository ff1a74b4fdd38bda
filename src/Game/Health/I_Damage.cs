/*
 * Damage dealer exposing its Damager object and an On_Hit callback.
 */
using UnityEngine;

namespace Game.Health
{
    public interface I_Damage
    {
        GameObject Damager { get; }
        void On_Hit(I_Health health);
    }
}
