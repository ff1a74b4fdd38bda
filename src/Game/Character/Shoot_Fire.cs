/*
 * Drives a fire animation through the Animator's fire bool. It also listens on the shared
 * Event_Module under the name Hide_fire, which switches the fire off, clears fire_sprite and
 * resets Is_Fire.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace Game.Character
{
    /// <summary>
    /// 攻击连续火焰组件
    /// 修改起来太麻烦了直接使用Animator组件控制 Attack执行指定的子动画
    /// </summary>
    public class Shoot_Fire : MonoBehaviour
    {
        public List<SpriteRenderer> fire_list;

        public bool Is_Fire;

        public float Fire_Time;

        public Animator fire_anim;

        public SpriteRenderer fire_sprite;

        private void OnEnable()
        {
        }

        private void Start()
        {
            fire_anim = GetComponent<Animator>();
            // Deleting first ensures this handler sits in the event only once. Each of these calls
            // also raises Event_Del or Event_Add.
            Event_Module.Del("Hide_fire", Hide_fire);
            Event_Module.Add("Hide_fire", Hide_fire);
        }

        private void OnDestroy()
        {
            // Leaves the shared bus with the flame, so a later Hide_fire does not reach it.
            Event_Module.Del("Hide_fire", Hide_fire);
        }

        public void Hide_fire()
        {
            fire_anim.SetBool("fire", false);
            fire_sprite.sprite = null;
            Is_Fire = false;
        }

        public void Open_anim_fire()
        {
            // While already firing, the bool is set false now and true on the next frame. This
            // gives the Animator a frame to see the change and start the fire again.
            if (!Is_Fire)
            {
                fire_anim.SetBool("fire", true);
                Is_Fire = true;
            }
            else
            {
                fire_anim.SetBool("fire", false);
                StartCoroutine(delay_Fire());
            }
        }

        IEnumerator delay_Fire()
        {
            yield return null;
            fire_anim.SetBool("fire", true);
        }
    }
}
