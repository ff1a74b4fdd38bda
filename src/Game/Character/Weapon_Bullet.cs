/*
 * Moves a bullet in a straight line toward a fixed point or a Transform, aiming again each frame
 * while that Transform is active. Init copies team, damage and speed from the owner's final data
 * and resets the per-shot state. Update moves the bullet, tests an overlap sphere on layer 6 for
 * characters of other teams, and sends it back to the pool when its hits or life run out. hit_List
 * stops one shot from hitting the same character twice, and OnDisable drops the callbacks added
 * for that shot.
 */
using System.Collections.Generic;
using Game.Health;
using Game.Spawn;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Character
{
    /// <summary>
    /// 直线子弹: 飞向目标, 命中其他阵营的角色(最多 count 个), 用完或超时回池
    /// </summary>
    public class Weapon_Bullet : MonoBehaviour
    {
        #region 引用

        [SerializeField] private float speed = 10;
        /// <summary>
        /// Radius of the overlap sphere used in Check_Hit.
        /// </summary>
        [SerializeField] private float check_Rage = 0.3f;
        [SerializeField] private float life_Time = 3;
        [SerializeField] private GameObject model_Normal;
        [SerializeField] private List<GameObject> model_List = new List<GameObject>();

        #endregion

        #region 数据

        [SerializeField] private Character_Base owner;
        [SerializeField] private Transform target;
        /// <summary>
        /// Characters whose team matches this are never hit.
        /// </summary>
        [SerializeField] private int team;
        /// <summary>
        /// Hits left; each hit takes one and 0 ends the flight.
        /// </summary>
        [SerializeField] private int count;
        [SerializeField] private float damage;
        public Attack_Type attack_type;

        private Vector3 point;
        private Vector3 dir;
        private float speed_Cur;
        private float life;
        private bool fly;
        private readonly List<Character_Base> hit_List = new List<Character_Base>();

        public UnityAction<Weapon_Bullet> onInit;
        public UnityAction<I_Health> onHit;

        #endregion

        #region I伤害接口实现

        public float Damage => damage;
        public void Set_Damage(float damage) => this.damage = damage;

        public void On_Hit(I_Health health)
        {
            onHit?.Invoke(health);
            health.Take_Hurt(damage, gameObject, attack_type);
        }

        #endregion

        #region 初始化

        public void Init(Character_Base owner, Transform target, int team, Attack_Type type, int count = 1)
        {
            // The Transform's position at the moment of firing is the first aim point.
            Set_Up(owner, target, target.position, team, type, count);
        }

        public void Init(Character_Base owner, Vector3 target, int team, Attack_Type type, int count = 1)
        {
            Set_Up(owner, null, target, team, type, count);
        }

        private void Set_Up(Character_Base owner, Transform target, Vector3 point, int team, Attack_Type type, int count)
        {
            this.owner = owner;
            this.target = target;
            this.point = point;
            this.team = team;
            this.count = count;
            attack_type = type;
            damage = owner.data.final.damage;
            // A positive bullet speed from the owner overrides the serialized speed.
            speed_Cur = owner.data.final.damage_Bullet_Speed > 0 ? owner.data.final.damage_Bullet_Speed : speed;
            // If point equals the start position the direction is zero and the bullet stays in
            // place.
            dir = (point - transform.position).normalized;
            life = life_Time;
            hit_List.Clear();
            // Every shot starts with the normal model.
            Set_Model(-1);
            fly = true;
            onInit?.Invoke(this);
        }

        /// <summary>穿透: 增加可命中数</summary>
        public void Change_Count(int value) => count += value;

        /// <summary>显示第 index 个外形, 负数为普通外形</summary>
        public void Set_Model(int index)
        {
            // An out-of-range index also shows the normal model, e.g. index 5 with 3 models shows
            // it and none from the list.
            if (model_Normal) model_Normal.SetActive(index < 0 || index >= model_List.Count);
            for (int i = 0; i < model_List.Count; i++)
                if (model_List[i]) model_List[i].SetActive(i == index);
        }

        #endregion

        #region 飞行与命中

        private void Update()
        {
            if (!fly) return;
            // 追踪存活的目标, 目标消失后沿原方向飞
            if (target && target.gameObject.activeInHierarchy)
            {
                point = target.position;
                // The distance check avoids normalizing a near-zero vector, so the old direction
                // is kept once the bullet reaches the target.
                if ((point - transform.position).sqrMagnitude > 0.0001f) dir = (point - transform.position).normalized;
            }
            transform.position += dir * speed_Cur * Time.deltaTime;
            Check_Hit();
            life -= Time.deltaTime;
            // With life_Time 3 the bullet goes back to the pool after about 3 s, or sooner once
            // count reaches 0.
            if (fly && (count <= 0 || life <= 0)) Back_Pool();
        }

        private void Check_Hit()
        {
            // The mask 1 << 6 tests layer 6 only.
            foreach (Collider c in Physics.OverlapSphere(transform.position, check_Rage, 1 << 6))
            {
                // Stops once all hits are used, so a count-1 bullet hits only one of several
                // overlapping characters.
                if (count <= 0) return;
                if (!c.TryGetComponent(out Character_Base character) || character.data.normal.team == team || hit_List.Contains(character))
                    continue;
                if (!c.TryGetComponent(out I_Health health) || !health.Health || !health.Health.enabled)
                    continue;
                hit_List.Add(character);
                count--;
                // After hitting its target the bullet stops aiming and flies straight on along its
                // last direction.
                if (character.transform == target) target = null;
                // onHit runs before Take_Hurt.
                On_Hit(health);
            }
        }

        private void Back_Pool()
        {
            fly = false;
            Spawn_Module.Return_Pool(gameObject, attack_type);
        }

        private void OnDisable()
        {
            // 回池时清掉本次发射挂上的回调, 避免复用时叠加
            fly = false;
            // Listeners added for one shot would otherwise stay and run again when the bullet is
            // reused.
            onInit = null;
            onHit = null;
        }

        #endregion
    }
}
