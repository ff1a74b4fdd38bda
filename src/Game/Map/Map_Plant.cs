/*
 * When this object's Spawn_Event raises onReturn, writes the index into the Map_Mgr tile at the
 * object's current position.
 */
using Game.Spawn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.Map
{
    public class Map_Plant : MonoBehaviour
    {
        [SerializeField]

        private int index = 1;

        private void Awake()
        {
            // Without a Spawn_Event on the same GameObject, nothing subscribes and the tile is
            // never set.
            if (TryGetComponent(out Spawn_Event spawnEvent))
            {
                spawnEvent.onReturn.AddListener(OnReturn);
            }
        }

        private void OnReturn()
        {
            // The null-conditional call skips the update when no Map_Mgr singleton exists.
            Singleton_Mono<Map_Mgr>.Singleton?.Set_Map_Tile(transform.position, index);
        }
    }
}
