/*
 * While the owner is locked on, turns this transform each frame about its z axis to point from the
 * owner toward the player's target. Otherwise it zeroes the rotation and unflips the model sprite.
 */
using UnityEngine;

namespace Game.Character
{
    public class Gen_Follow : MonoBehaviour
    {
        public Character_Base owner;
        public Vector3 direct;
        public SpriteRenderer model;
        public float angle;
        public float face;

        private void Update()
        {
            Follow();
        }

        //锁定目标专用
        public void Follow()
        {
            if (owner == null)
            {
                return;
            }

            //创建初始值
            if (owner.Is_target == true) //锁定玩家时
            {
                //判定先关对象是否存在
                if (owner.input_Player == null)
                {
                    return;
                }

                direct = (owner.input_Player.Target.transform.position - owner.transform.position).normalized;

                face = owner.model_Flip;

                //左右对齐
                if (owner.model_Flip > 0) //正面（上右）
                {
                    // Vector3.Angle gives 0 to 180 degrees with no sign, measured here from the
                    // side the model faces.
                    angle = Vector3.Angle(owner.transform.right, direct);
                }
                else //反面（上左）
                {
                    angle = Vector3.Angle(-owner.transform.right, direct);
                }


                // A target behind the owner's forward axis gets a negative angle: one that is 30
                // degrees off the facing side and behind turns the transform to -30.
                if (Vector3.Dot(owner.transform.forward, direct) < 0)
                {
                    angle = -angle;
                }

                transform.localEulerAngles = Vector3.forward * angle;
            }
            else //上下朝向为0
            {
                transform.localEulerAngles = Vector3.zero;
                filp(1);
            }
        }

        /// <summary>
        /// Flipping both X and Y draws the sprite turned half a turn. Any direction not above zero,
        /// 0 included, flips it.
        /// </summary>
        public void filp(float direct)
        {
            if (direct > 0)
            {
                model.flipX = false;
                model.flipY = false;
            }
            else
            {
                model.flipX = true;
                model.flipY = true;
            }
        }
    }
}
