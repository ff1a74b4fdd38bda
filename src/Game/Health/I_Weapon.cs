/*
 * Interface whose only member is a default attack hook with an empty body.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.Health
{
    public interface I_Weapon
    {
        public void On_Weapon_Atk()
        {

        }

    }
}
