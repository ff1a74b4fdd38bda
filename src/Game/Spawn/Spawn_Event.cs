/*
 * Pool hook that raises onSpawn when the object is spawned and raises onReturn through
 * I_Pool.On_action for any return type except system.
 */
using Game.Health;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Spawn
{
    public class Spawn_Event : MonoBehaviour, I_Pool
    {
        public UnityEvent onSpawn;
        public UnityEvent onReturn;
        public void On_Spawn()
        {
            onSpawn?.Invoke();
        }

        /// <summary>
        /// Left empty, so returns raise onReturn only through On_action.
        /// </summary>
        public void On_Return(Attack_Type type)
        {
        }

        void I_Pool.On_action(Attack_Type type)
        {
            // A system return is skipped.
            if (type == Attack_Type.system) return;
            onReturn?.Invoke();
        }
    }
}
