/*
 * Listens to its Event_Trigger and turns its collider off after touching a Player- or
 * Ground-tagged object, so it reports no further contacts. OnDisable turns the collider back on
 * and clears isKinematic for the next time it is enabled.
 */
using UnityEngine;

namespace Game.Weapon
{
    /// <summary>
    /// 普通弹丸1
    /// 地板和角色销毁、造成伤害
    /// </summary>
    public class Weapon_Bullet_Arrow : MonoBehaviour
    {
        #region 引用

        [SerializeField] private Rigidbody rigid;
        [SerializeField] private Collider coll;

        #endregion

        private void Awake()
        {
            if (TryGetComponent(out Collider c))
            {
                coll = c;
            }

            if (TryGetComponent(out Rigidbody r))
            {
                rigid = r;
            }

            if (TryGetComponent(out Event_Trigger trigger))
            {
                // Removing first keeps Collsion from being added twice to onTrigger.
                trigger.onTrigger.RemoveListener(Collsion);
                trigger.onTrigger.AddListener(Collsion);
            }
        }

        private void Collsion(GameObject collsion)
        {
            if (collsion.tag == E_Tag.Player.ToString() ||
                collsion.tag == E_Tag.Ground.ToString())
            {
                // Unity's bool test on an Object is false for both null and destroyed references.
                if (coll)
                {
                    coll.enabled = false;
                }
            }
        }

        private void OnDisable()
        {
            if (coll)
            {
                coll.enabled = true;
            }

            if (rigid)
            {
                rigid.isKinematic = false;
            }
            
        }
    }
}
