/*
 * Starts the character manager's transition-done coroutine, hosted on the GameManager singleton.
 */
using Game.Character;
using UnityEngine;

public class Map_Bound : MonoBehaviour
{
    public void Rs_Player()
    {
        Singleton_Mono<GameManager>.Singleton.StartCoroutine(Singleton_Mono<Character_Mgr>.Singleton.C_On_Transition_Done());
    }
}
