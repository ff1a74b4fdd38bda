/*
 * Forwards a pooled object's spawn and return calls to the UnityEvents set in the inspector.
 */
using Game.Character;
using Game.Health;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Spawn
{
    public class Spawn_Base : MonoBehaviour, I_Pool
    {
        [SerializeField] UnityEvent onSpawn,onRetrun;
        
        public UnityAction on_Spawn;

        public UnityAction on_Retrun;

        private void Awake()
        {
            // Chaining the serialized events onto the code-facing actions lets one call run both
            // inspector and code listeners.
            on_Spawn += onSpawn.Invoke;
            on_Retrun += onRetrun.Invoke;
        }

        public void On_Spawn()
        {
            on_Spawn?.Invoke();
        }

        /// <summary>
        /// atk_type is ignored; every return raises the same event.
        /// </summary>
        public void On_Return(Attack_Type atk_type)
        {
            on_Retrun?.Invoke();
        }
        
        void I_Pool.On_action(Attack_Type type)
        {
            
        }
        
    }
}
