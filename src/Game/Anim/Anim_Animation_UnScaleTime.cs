/*
 * Drives the sibling Animation by real time, not scaled time. Each frame it adds unscaled delta to
 * a counter that resets on enable, sets every playing state's normalized time from it, and samples
 * the pose.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.Anim
{
    [RequireComponent(typeof(Animation))]
    public class Anim_Animation_UnScaleTime : MonoBehaviour
    {
        Animation anim;
        float time;
        private void Awake()
        {
            if (anim == null)
            {
                anim = GetComponent<Animation>();
            }
        }

        private void OnEnable()
        {
            time = 0;
        }

        private void Update()
        {
            if (anim == null)
            {
                return;
            }

            time += Time.unscaledDeltaTime;
            foreach (AnimationState state in anim)
            {
                if (anim.IsPlaying(state.name))
                {
                    // The counter is elapsed time over clip length, so 1.5 s into a 3 s clip gives
                    // 0.5. It is not reset when a clip ends.
                    state.normalizedTime = time / state.length;
                }
            }

            anim.Sample();
        }
    }

}
