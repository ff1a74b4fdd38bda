/*
 * Abstract base for components that produce a character's input (direction, attack, rush and skill
 * flags) and track a target. Awake binds the Character_Base on the same GameObject as the owner
 * and calls the subclass's On_Awake only when one is found. The Unity enable and disable callbacks
 * forward to the subclass hooks only while an owner is set. Find_Target picks the nearest living
 * character of another team within the owner's final damage_Distance.
 */
using UnityEngine;

namespace Game.Character
{
    /// <summary>         
    /// 角色輸入
    /// </summary>
    public abstract class Character_Input : MonoBehaviour
    {
        [SerializeField] protected Character_Base owner;
        /// <summary>
        /// 目標
        /// </summary>
        [SerializeField] protected Character_Base target;

        /// <summary>
        /// 啟用時 觸發
        /// </summary>
        protected abstract void On_Enable();

        /// <summary>
        /// 關閉時 觸發
        /// </summary>
        protected abstract void On_Disable();

        /// <summary>
        /// 初始
        /// </summary>
        protected abstract void On_Awake();

        /// <summary>
        /// 更新
        /// </summary>
        protected abstract void On_Update();

        /// <summary>
        /// 固定更新
        /// </summary>
        protected abstract void On_FixedUpdate();

        /// <summary>
        /// 所持目標
        /// </summary>
        public Character_Base Target { get => target;}

        /// <summary>
        /// 所持目標的方向
        /// </summary>
        public Vector2 Target_Dir { get => Get_Target_Dir(); }

        /// <summary>
        /// 獲取目標方向
        /// </summary>
        public Vector2 Get_Target_Dir()
        {
            // A missing target or owner yields a zero direction instead of throwing.
            if(target == null || owner == null)
            {
                return Vector2.zero;
            }
            // The ground is the XZ plane: x and depth z are kept, height is dropped.
            Vector3 dir = target.transform.position - owner.transform.position;
            // For example, owner at (0,0,0) and target at (3,5,4) gives (3,4) normalized to
            // (0.6,0.8). If both stand at the same point, normalized returns a zero vector.
            return new Vector2(dir.x, dir.z).normalized;
        }

        /// <summary>
        /// 輸入的方向
        /// </summary>
        public Vector2 In_Dir { get; protected set; }

        /// <summary>
        /// 輸入攻擊
        /// </summary>
        public bool In_Atk { get; protected set; }

        /// <summary>
        /// 輸入衝刺
        /// </summary>
        public bool In_Rush;

        /// <summary>
        /// 輸入技能
        /// </summary>
        public bool In_Skill { get; protected set; }

        /// <summary>
        /// 向前初始
        /// </summary>
        protected virtual void Awake()
        {
            // Without a Character_Base on the same object, owner keeps its serialized value and
            // On_Awake is not called.
            if (TryGetComponent(out Character_Base c))
            {
                owner = c;
                On_Awake();
            }
        }

        /// <summary>
        /// 當啟用時
        /// </summary>
        protected void OnEnable()
        {
            // Unity's bool check on the object treats a destroyed owner as missing too.
            if(owner)
                On_Enable();
        }

        /// <summary>
        /// 當關閉物件時
        /// </summary>
        protected void OnDisable()
        {
            if (owner)
                On_Disable();
        }

        /// <summary>
        /// 尋找目標
        /// </summary>
        public virtual GameObject Find_Target()
        {

            // The search radius is the owner's final damage_Distance, so stat modifiers change how
            // far targets are found. The third argument is a layer mask that limits which
            // colliders are returned.
            Collider[] cs = Physics.OverlapSphere(
                        transform.position
                        , owner.data.final.damage_Distance
                        , 64);

            // A negative distance marks that no candidate has been accepted yet.
            float dis_Target = -1;
            // Only an empty hit list clears target. When there are hits but none qualify, target
            // keeps whatever it held before the call.
            if(cs.Length < 1)
            {
                target = null;
                return null;
            }
            
            foreach (Collider i in cs)
            {
                if (!i.TryGetComponent(out Character_Base obj))
                    continue;
                if (obj == owner)
                    continue;

                // Teams are compared using normal values, which Set_Final never modifies.
                if (obj.data.normal.team == owner.data.normal.team)
                    continue;

                if (obj.Health == null || !obj.Health.enabled)
                    continue;
                // The first valid candidate is always taken, and later ones replace it only when
                // strictly closer, so among equal distances the earliest hit wins.
                if (dis_Target < 0)
                {
                    target = obj;
                    dis_Target = Vector3.Distance(owner.transform.position, target.transform.position);
                }
                else if (Vector3.Distance(owner.transform.position, obj.transform.position) < dis_Target)
                {
                    target = obj;
                    dis_Target = Vector3.Distance(owner.transform.position, target.transform.position);
                }
            }
            if(target == null) 
                return null;
          
            // May return a target that was set before the call and not replaced by any hit.
            return target == null ? null : target.gameObject;
        }

        /// <summary>
        /// 更新輸入
        /// </summary>
        public virtual void On_Input()
        {
            if (!enabled)
                return;
        }
    }
}
