/*
 * Plays Animator states and an optional looping shake tween on pointer enter and exit, and
 * forwards both events to serialized UnityEvents. While point_Duration is above zero, pointer
 * enter is ignored; it is set from the enter clip's length and counted down by a coroutine.
 * Count_Dive adds to an achievement at most once per 0.2 s, and only after Init has set
 * Start_Count.
 */
using System.Collections;
using System.Collections.Generic;
using PrimeTween;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Anim
{
    [RequireComponent(typeof(Animator))]
    public class Anim_Player : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] bool point_Anim;
        bool init;
        Animator anim;
        /// <summary>
        /// Minimum gap in seconds between counted Count_Dive calls.
        /// </summary>
        float check_cd = 0.2f;
        public bool Start_Count = false;

        [SerializeField] float point_Duration;
        [SerializeField] bool point_Tween_Shake;
        [SerializeField] UnityEvent onPointerEnter, onPointerExit;

        float last_Time;

        private void Awake()
        {
            Init();
        }

        void Init()
        {
            if (!init)
            {
                Start_Count = true;

                if (TryGetComponent(out Animator animator))
                {
                    anim = animator;
                }

                init = true;
            }
        }

        public void Count_Dive()
        {
            if (!Start_Count) { return; }
            // With check_cd at 0.2, calls at 1.00 s and 1.15 s count once and a call at 1.25 s
            // counts again. last_Time starts at 0, so calls in the first 0.2 s of play are
            // dropped.
            if (Time.time > last_Time + check_cd)
            {
                last_Time = Time.time;
                Achievement_Manager.Singleton.Add_Achievement("戴夫说话！", 1);
            }
        }

        #region PointerEnter
        public void OnPointerEnter(PointerEventData eventData)
        {
            // Acts as a cooldown: while the enter clip's remaining time is above zero, repeated
            // enters do nothing, including firing onPointerEnter.
            if (point_Duration > 0)
            {
                return;
            }

            if (point_Anim)
            {
                point_Duration = Play_Anim("Select_Enter");
            }

            if (point_Tween_Shake)
            {
                // Stopping the held chain first keeps a single self-restarting shake coroutine
                // alive.
                if (c_Shake_R != null)
                {
                    StopCoroutine(c_Shake_R);
                }
                c_Shake_R = StartCoroutine(C_Shake_R());
            }

            // A countdown starts on every accepted enter. It ends at once when Play_Anim returned
            // 0 or point_Anim is off.
            StartCoroutine(C_Pointer_Time());

            onPointerEnter?.Invoke();
        }
        IEnumerator C_Pointer_Time()
        {
            while (point_Duration > 0)
            {
                // Uses scaled delta time, so the cooldown does not advance while Time.timeScale is
                // 0.
                point_Duration -= Time.deltaTime;

                yield return null;
            }
        }
        #endregion
        #region PointerExit
        public void OnPointerExit(PointerEventData eventData)
        {
            if (point_Anim)
            {
                // The exit clip's length is discarded, so it never extends the enter cooldown.
                Play_Anim("Select_Exit");
            }
            if (point_Tween_Shake)
            {
                if (c_Shake_R != null)
                {
                    StopCoroutine(c_Shake_R);
                }
            }

            onPointerExit?.Invoke();
        }
        #endregion

        #region Select Shake R
        Coroutine c_Shake_R;
        /// <summary>
        /// Runs one shake cycle, waits for it, then restarts itself and stores the new handle in
        /// c_Shake_R, so OnPointerExit stops the latest link of the chain.
        /// </summary>
        IEnumerator C_Shake_R()
        {
            var s = Sequence.Create(1, CycleMode.Restart).Group(Tween.ShakeLocalRotation(transform, new Vector3(0, 0, 15f), 1, 10));
            yield return s.ToYieldInstruction();
            c_Shake_R = StartCoroutine(C_Shake_R());
        }
        public void Shake_R()
        {
            var s = Sequence.Create(1).Group(Tween.ShakeLocalRotation(transform, new Vector3(0, 0, 15f), 1, 10));

        }
        #endregion
        #region Animation Play
        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="animName"></param>
        /// <returns>动画时长</returns>
        public float Play_Anim(string animName)
        {
            float duration = 0;
            // Returns 0 without an Animator, without a controller, or when the object is inactive
            // in the hierarchy.
            if (anim && anim.runtimeAnimatorController != null && gameObject.activeInHierarchy)
            {
                anim.Play(animName);

                // Duration comes from the first clip currently reported on layer 0, read in the
                // same frame as the Play call.
                if (anim.GetCurrentAnimatorClipInfo(0).Length > 0)
                {
                    var clipInfo = anim.GetCurrentAnimatorClipInfo(0)[0].clip;
                    if (clipInfo != null)
                    {
                        duration = clipInfo.length;
                    }
                }
            }

            return duration;
        }

        public void Set_Anim_Mode(AnimatorUpdateMode animatorUpdateMode)
        {
            // Setting UnscaledTime lets the animator keep running while Time.timeScale is 0.
            anim.updateMode = animatorUpdateMode;
        }
        #endregion
    }
}
