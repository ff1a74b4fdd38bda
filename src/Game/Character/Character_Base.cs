/*
 * Ties a data row, Health_Base, State_Machine, input and weapon together on one GameObject that is
 * reused from a pool. Awake caches the sibling components once and hooks Health.onDead to On_Dead;
 * OnEnable runs on every spawn and reloads the data row by name from Character_Mgr, refills
 * health, switches to Idle and joins a group. Damage arrives through Take_Hurt, scaled by
 * Damage_Mult, and when health reaches zero Health.onDead calls On_Dead. On_Dead sets the dead
 * flag, disables input, leaves the group, scores killed enemies and hands the object back to
 * Spawn_Module; the dead flag then blocks Update, Atk, Take_Hurt and Take_Dead.
 */
using Game.Audio;
using Game.Equip;
using Game.FSM;
using Game.Health;
using Game.Spawn;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Character
{
    /// <summary>
    /// 角色本体: 数据、生命、状态机、输入与当前武器; 玩家、僵尸、植物共用
    /// </summary>
    public class Character_Base : MonoBehaviour, I_Health
    {
        #region 引用

        [SerializeField] private string data_Name;
        /// <summary>
        /// normal holds the base row and final holds the values after modifiers; every gameplay
        /// read uses final.
        /// </summary>
        public Character_Data_Modify data = new Character_Data_Modify();
        [SerializeField] private Transform model;
        public Transform check_Point;
        /// <summary>
        /// min counts down in Update until IsMin, Skill resets it, and Skill_Ready also needs max
        /// &gt; 0.
        /// </summary>
        [SerializeField] private FloatRange skill_Time;

        public State_Machine State { get; private set; }
        public Health_Base Health { get; private set; }
        public Character_Input input_Cur { get; private set; }
        /// <summary>
        /// These as-casts give null when the current input is of the other kind.
        /// </summary>
        public Character_Input_Player input_Player => input_Cur as Character_Input_Player;
        public Character_Input_AI input_AI => input_Cur as Character_Input_AI;
        [SerializeField] private Weapon_Base weapon; // 序列化: 复制体在 Awake 前就有武器(Get_Prefab_Clone)
        public Weapon_Base Weapon { get => weapon; private set => weapon = value; }
        /// <summary>
        /// This searches the children, including inactive ones, on every access.
        /// </summary>
        public Weapon_Base_Shoot shoot_weapon => GetComponentInChildren<Weapon_Base_Shoot>(true);
        public Audio_Player Sound { get; private set; }
        public Rigidbody Rigid { get; private set; }
        public GameObject Owner => gameObject;

        #endregion

        #region 状态

        public Vector2 move_Dir;
        public bool Is_target;
        public bool Is_auto_filp;
        public float model_Flip { get; private set; } = 1;
        /// <summary>数据名, 未填时用数据行的名称</summary>
        public string Data_Name => string.IsNullOrEmpty(data_Name) ? data.normal.name : data_Name;

        /// <summary>
        /// Cleared in OnEnable and set only in On_Dead.
        /// </summary>
        private bool dead;
        /// <summary>
        /// The last attacker, passed on to onDead.
        /// </summary>
        private GameObject killer;
        /// <summary>
        /// Remembered so that Leave_Group removes the character from the same group OnEnable put it
        /// in.
        /// </summary>
        private string group_Name;

        #endregion

        #region 事件

        public UnityEvent<GameObject, Vector3> onHurt = new UnityEvent<GameObject, Vector3>();
        public UnityEvent<GameObject, Vector3> onDead = new UnityEvent<GameObject, Vector3>();
        public UnityEvent<Vector3> onUpdate = new UnityEvent<Vector3>();
        public UnityEvent<Weapon_Base> onAtk = new UnityEvent<Weapon_Base>();
        public UnityEvent take_Sum = new UnityEvent();
        public UnityAction onSkill;

        #endregion

        #region 生命周期

        private void Awake()
        {
            Health = GetComponent<Health_Base>();
            input_Cur = GetComponent<Character_Input>();
            Sound = GetComponent<Audio_Player>();
            Rigid = GetComponent<Rigidbody>();
            if (!Weapon) Weapon = GetComponent<Weapon_Base>(); // 武器在本体上; 玩家的武器由 Equip_Slot 设置
            if (check_Point == null) check_Point = transform;
            // The hook is added in Awake and not in OnEnable, so reuse from the pool does not add
            // the listener twice.
            if (Health) Health.onDead.AddListener(On_Dead);
            State = GetComponent<State_Machine>();
            // The machine gets its owner before anything switches states.
            if (State) State.Init(this);
        }

        private void OnEnable()
        {
            // 出池/生成: 读数据行, 满血, 回到 Idle, 加入分组
            dead = false;
            killer = null;
            if (input_Cur) input_Cur.enabled = true;
            // row is null when there is no Character_Mgr or no row of that name; normal then keeps
            // its previous values.
            Character_Data_Base row = Character_Mgr.Singleton?.Get_Character_Data_Real(Data_Name);
            if (row != null) data.normal = new Character_Data_Base(row);
            // final has to be rebuilt before the health reads below use data.final.health.
            data.Set_Final();
            if (Health)
            {
                Health.enabled = true;
                if (data.final.health > 0) Health.Init_Health(data.final.health);
                else Health.Reset_Health(); // 无数据行时用预制体里的血量
                Health.Set_Health_Time_Heal(data.final.health_Heal);
            }
            // Idle is entered only once the state table exists.
            if (State && State.StateTable != null) State.Switch_State("Idle");

            // Without a data name the group is the object name, e.g. "Zombie(Clone)" becomes
            // "Zombie".
            group_Name = string.IsNullOrEmpty(Data_Name) ? gameObject.name.Replace("(Clone)", "") : Data_Name;
            Character_Mgr.Singleton?.Add_Character_Group(group_Name, this);
            Character_Mgr.Singleton?.On_Character_Group_Change();
        }

        private void OnDisable()
        {
            Leave_Group();
        }

        private void Update()
        {
            if (dead) return;
            // 最大生命跟随最终数值(技能加血上限时补上差值)
            if (Health)
            {
                // Max health is re-set every frame from final.health, so a raised value takes
                // effect; 0 leaves the prefab's max alone.
                if (data.final.health > 0) Health.Set_Health_Max(data.final.health, true);
                Health.On_Update();
            }
            if (!skill_Time.IsMin) skill_Time.min -= Time.deltaTime;
            Set_Flip();
            // Raised only on frames while the character is alive.
            onUpdate?.Invoke(transform.position);
        }

        #endregion

        #region 行为

        /// <summary>动画事件: 武器攻击</summary>
        public void Atk()
        {
            if (dead || !Weapon) return;
            Weapon.Atk();
            onAtk?.Invoke(Weapon);
        }

        /// <summary>动画事件: 释放技能</summary>
        public void Skill()
        {
            skill_Time.Reset();
            onSkill?.Invoke();
        }

        /// <summary>技能冷却完成(冷却为0的角色不自动放技能)</summary>
        public bool Skill_Ready() => skill_Time.max > 0 && skill_Time.IsMin;

        /// <summary>按 move_Dir 在XZ平面移动(输入关闭时不动, 不盖过击退)</summary>
        public void Move()
        {
            // Disabled input, as after death, blocks movement, while a character without input can
            // still move.
            if (input_Cur && !input_Cur.enabled) return;
            Vector3 velocity = new Vector3(move_Dir.x, 0, move_Dir.y) * data.final.move_Speed;
            // The y velocity is kept so vertical motion is not overwritten; without a Rigidbody
            // the transform moves by speed × deltaTime.
            if (Rigid) Rigid.velocity = new Vector3(velocity.x, Rigid.velocity.y, velocity.z);
            else transform.position += velocity * Time.deltaTime;
            Set_Flip();
        }

        /// <summary>
        /// The target's x is used when Is_auto_filp is set and there is a target, otherwise
        /// move_Dir.x; e.g. self at x 5 and target at x 3 gives dir -2, so model_Flip is -1; dir 0
        /// keeps the last facing.
        /// </summary>
        private void Set_Flip()
        {
            // 锁定目标时朝向目标, 否则朝向移动方向
            float dir = Is_auto_filp && input_Cur && input_Cur.Target
                ? input_Cur.Target.transform.position.x - transform.position.x
                : move_Dir.x;
            if (dir == 0) return;
            model_Flip = dir > 0 ? 1 : -1;
            // Abs keeps the scale's size and only sets its sign.
            if (model) model.localScale = new Vector3(Mathf.Abs(model.localScale.x) * model_Flip, model.localScale.y, model.localScale.z);
        }

        /// <summary>换武器: 武器数值并入角色数值</summary>
        public void Set_Weapon(Weapon_Base weapon)
        {
            // The weapon is stored even when it is null; a modifier is added only when it has
            // data.
            Weapon = weapon;
            if (weapon == null || weapon.Data == null) return;
            data.Add_Data_Modify(new Character_Data_Base(weapon.Data.Set_Final()) { name = "装备" });
        }

        #endregion

        #region I_Health

        public void Take_Hurt(float damage, GameObject atker, Attack_Type type, UnityAction<I_Health> onHurt = null, UnityAction<I_Health, Character_Base> onKill = null)
        {
            if (dead || !Health || !Health.enabled) return;
            // Null when atker has neither a Character_Base nor a parent with one; the attacker
            // bonus then counts as 0.
            Character_Base atk_Owner = atker ? atker.GetComponentInParent<Character_Base>() : null;
            // Set before Hurt so that On_Dead, reached from inside Hurt, reports this attacker.
            killer = atker;
            Health.Hurt(damage * Damage_Mult(type, atk_Owner), type); // 归零时 Health.onDead → On_Dead
            this.onHurt?.Invoke(atker, transform.position);
            onHurt?.Invoke(this);
            // onKill fires only if this hit set dead through Health.Hurt.
            if (dead) onKill?.Invoke(this, atk_Owner);
        }

        public void Take_Dead(GameObject killer, Attack_Type attack_type)
        {
            if (dead || !Health) return;
            this.killer = killer;
            // Damage equals current health and is at least 1, so even a character at 0 health
            // still gets the hit.
            Health.Hurt(Mathf.Max(Health.Get_Health_Cur(), 1), attack_type);
        }

        /// <summary>近战/射击: 攻方增伤 × 守方免伤</summary>
        private float Damage_Mult(Attack_Type type, Character_Base atk_Owner)
        {
            Character_Data_Base atk = atk_Owner ? atk_Owner.data.final : null;
            switch (type)
            {
                case Attack_Type.player_fight:
                case Attack_Type.player_Move:
                case Attack_Type.zombie:
                case Attack_Type.shirhua:
                case Attack_Type.skill_hauchan:
                    return (1 + (atk?.damage_Type_Fight_Mult ?? 0)) * Mathf.Max(0, 1 - data.final.defd_Type_Fight_Mult);
                case Attack_Type.player_shoot:
                case Attack_Type.wandou:
                    return (1 + (atk?.damage_Type_Shoot_Mult ?? 0)) * Mathf.Max(0, 1 - data.final.defd_Type_Shoot_Mult);
                default:
                    return 1;
            }
        }

        #endregion

        #region 死亡

        private void On_Dead(Attack_Type type)
        {
            // Guards against a second call from another zero-health hit.
            if (dead) return;
            dead = true;
            if (State) State.Switch_State("Dead");
            Health.enabled = false;
            if (input_Cur) input_Cur.enabled = false; // 死后不再寻敌、移动
            if (Rigid) Rigid.velocity = Vector3.zero;
            Leave_Group();
            onDead?.Invoke(killer, transform.position);

            // 敌人被击杀(波次清场不算): 击杀数、分数
            if (data.normal.team == E_Team.Enemy && type != Attack_Type.system)
            {
                if (Wave_Mgr.Singleton)
                {
                    Wave_Mgr.Singleton.Updata_Kill_data(-1);
                    Wave_Mgr.Singleton.Sum_Kill_Count++;
                }
                GameManager.Add_Game_Score(data.final.score);
            }

            // return_action runs for every death.
            Spawn_Module.return_action(gameObject, type);
            // 没有 Dead 动画(无 DESTORY 事件)的非玩家角色直接回池
            if ((!State || State.State_Cur_Name != "Dead") && this != Character_Mgr.Singleton?.Player)
                Spawn_Module.Return_Pool(gameObject, type);
        }

        private void Leave_Group()
        {
            // Does nothing if the character never joined a group or there is no manager.
            if (string.IsNullOrEmpty(group_Name) || !Character_Mgr.Singleton) return;
            Character_Mgr.Singleton.Del_Character_Group(group_Name, this);
            Character_Mgr.Singleton.On_Character_Group_Change();
        }

        #endregion
    }
}
