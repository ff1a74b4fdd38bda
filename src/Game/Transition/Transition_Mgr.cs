/*
 * Scene singleton for transitions; its awake hook performs no work.
 */
using Game.Skill;
using PrimeTween;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Transition
{
    public class Transition_Mgr : Singleton_Mono<Transition_Mgr>
    {
        protected override void On_Awake()
        {

        }
    }

}
