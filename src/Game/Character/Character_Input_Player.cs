/*
 * Turns player controls into character input. Each frame it reads the move direction from the
 * on-screen joystick or the input map, raises a move event and shows or hides the movement layer.
 * In FixedUpdate it drops a dead or inactive target and searches again when the weapon is ready.
 * It then updates In_Atk and sets owner.Is_target to whether a target is within range. Start
 * switches input control on and sets init; Unity calls OnEnable before Start, so only later
 * enables call SetInputControl.
 */
using Game.Control;
using Game.Equip;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Game.Character
{
    /// <summary>
    /// 角色輸入_Player
    /// </summary>
    public class Character_Input_Player : Character_Input
    {
        /// <summary>
        /// 輸入管理
        /// </summary>
        public Game_Input_Map Input { get => Control.Control_Mgr.Singleton?.Input; }

        /// <summary>
        /// 搖桿
        /// </summary>
        private Joystick Joystick { get => Singleton_Mono<Control.Control_Mgr>.Singleton?.Joystick; }

        /// <summary>
        /// 是否初始
        /// </summary>
        [SerializeField] private bool init;

        /// <summary>
        /// 輸入持續時間
        /// </summary>
        [SerializeField] private float input_Duration = 0.5f;

        /// <summary>
        /// 衝刺lv
        /// </summary>
        public int Rush_Lv;

        /// <summary>
        /// 角色動畫
        /// </summary>
        public Animator anim;

        /// <summary>
        /// 移動層
        /// </summary>
        public GameObject Move_layer;
        protected override void On_Awake()
        {
        }

        /// <summary>
        /// 設定等級
        /// </summary>
        /// <param name="lv"></param>
        public void Set_RushLv(int lv)
        {
            // Writes only the animator's "Rush_lv" integer. The Rush_Lv field is left unchanged.
            anim.SetInteger("Rush_lv", lv);
        }

        /// <summary>
        /// 設定移動控制層
        /// </summary>
        /// <param name="open"></param>
        public void Set_Move_active(bool open)
        {
            Move_layer.SetActive(open);
        }

        #region 控制器

        protected override void On_Enable()
        {
            // On the first enable init is still false, so Start performs the first switch-on
            // instead.
            if (init)
                SetInputControl(true);
        }

        protected override void On_Disable()
        {
            SetInputControl(false);
        }
        #endregion
        private void Start()
        {

            SetInputControl(true);
            init = true;
        }

        private void Update()
        {
            On_Update();

        }

        /// <summary>
        /// 角色輸入
        /// </summary>
        protected override void On_FixedUpdate()
        {
            //設定目標
            if (target != null)
            {
                owner.Is_target = true;
                // A target without an enabled health component, or one that is inactive, is
                // dropped.
                if (target.Health == null || !target.Health.enabled || !target.gameObject.activeSelf)
                {
                    target = null;
                }

            }
            //攻擊
            if (owner.Weapon != null && owner.Weapon.Atk_Ready) //攻擊準備完成
            {
                // Same pattern as the AI input: non-player teams default to the player, and
                // Find_Target may replace that choice.
                if (owner.data.normal.team != E_Team.Player)
                {
                    target = Character_Mgr.Singleton?.Player;
                }
                Find_Target();

                // In range means within damage_Distance plus a 0.1 margin. When the weapon is not
                // ready, In_Atk keeps its previous value.
                In_Atk = target == null ? false : Vector3.Distance(owner.transform.position, target.transform.position) <= owner.data.final.damage_Distance + 0.1;
            }
            // This overwrites the true set above. With damage_Distance 2, a target at 2.05 gives
            // true and one at 2.2 gives false.
            owner.Is_target = target != null && Vector3.Distance(owner.transform.position, target.transform.position) <= owner.data.final.damage_Distance + 0.1;
        }
        private void FixedUpdate()
        {
            On_FixedUpdate();
        }

        private void AtkInput()
        {
            // StopAllCoroutines stops every coroutine on this component, not only an earlier input
            // coroutine, before the new one starts.
            StopAllCoroutines();
            StartCoroutine(Input_Duration_Atk_N());
        }
        private void SAtkInput()
        {
            StopAllCoroutines();
            StartCoroutine(Input_Duration_Atk_S());
        }

        /// <summary>
        /// 持續攻擊
        /// </summary>
        private IEnumerator Input_Duration_Atk_N()
        {
            // Waits one frame and ends.
            yield return null;
        }
        /// <summary>
        /// 蓄力攻擊
        /// </summary>
        private IEnumerator Input_Duration_Atk_S()
        {
            // Waits one frame and ends.
            yield return null;
        }

        protected override void On_Update()
        {
            On_Input();


            // Any non-zero direction counts, so "List_move" is raised on every frame that has
            // movement input.
            if (Vector2.Distance(Vector2.zero, In_Dir) > 0)
            {
                Event_Module.Cal("List_move");
            }
            //設定選單
            if (Character_Mgr.Singleton.Player_Weapon_Type == E_Equip_Type.武器_近战 && Character_Mgr.Singleton.player_Weapon_Fight_Lv == 2 &&  In_Atk)
            {
                // Checked every frame in this order: a melee weapon at fight level 2 while
                // attacking, then a movement weapon type or the Dance state. Any of these shows
                // the movement layer; otherwise it is hidden.
                Move_layer.SetActive(true);
            }
            else if (Character_Mgr.Singleton.Player_Weapon_Type == E_Equip_Type.武器_移动 || owner.State.State_Cur_Name == "Dance")
            {
                Move_layer.SetActive(true);
            }
            else
            {
                Move_layer.SetActive(false);
            }
        }
        public override void On_Input()
        {
            // The joystick is used when it exists and is off centre. When it is missing or at
            // rest, the Move action from the input map is read instead.
            base.On_Input();
            #region 更新輸入
            //移動
            In_Dir = Joystick == null ?
                           Input.Game.Move.ReadValue<Vector2>() :
                         (Joystick.Direction == Vector2.zero ?
                             Input.Game.Move.ReadValue<Vector2>() :
                             Joystick.Direction);

            #endregion
        }

        #region 設置控制

        /// <summary>
        /// 設置輸入控制
        /// </summary>
        public void SetInputControl(bool active)
        {
        } 

        #endregion
    }
}
