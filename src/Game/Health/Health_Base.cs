/*
 * Holds health as a FloatRange, where x is the current value and y the maximum. Heal and Hurt
 * change x, clamp it and raise events. Regeneration is a countdown advanced only by On_Update,
 * which some other code must call each frame. Init_Health sets the maximum, resets the timer and
 * resets health.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.Health
{
    public class Health_Base : MonoBehaviour
    {
        [SerializeField] private FloatRange health;

        public UnityEvent<float> onHealthChange;
        public UnityEvent<float> onHealthMaxChange;
        public UnityEvent<float> onHeal;
        public UnityEvent<float> onHurt;
        public UnityEvent<Attack_Type> onDead;
        /// <summary>
        /// y is the regen interval and x counts down towards the next heal.
        /// </summary>
        private FloatRange health_HealTime;
        private float health_HealValue;


        #region > 血量恢复

        /// <summary>
        /// x supplies the heal amount and y the interval; both overloads do the same.
        /// </summary>
        public void Set_Health_Time_Heal(FloatRange health_heal)
        {
            health_HealValue = health_heal.x;
            health_HealTime.y = health_heal.y;
        }
        public void Set_Health_Time_Heal(Vector2 health_heal)
        {
            health_HealValue = health_heal.x;
            health_HealTime.y = health_heal.y;
        }

        #endregion > 血量恢复


        #region > 血条 - 颜色

        /// <summary>
        /// range[0,100]
        /// </summary>
        public float Health_Per_Cur => Get_Health_Per() * 100;
        private Color GetHealthBarColor(float value)
        {
            return Color.Lerp(Color.red, Color.green, Mathf.Pow(Health_Per_Cur, 1.0f));
        }

        #endregion > 血条 - 颜色

        #region Health_Base

        public FloatRange Health => health;

        public void On_Update()
        {
            // An interval of 0 turns regeneration off.
            if (health_HealTime.y == 0) return;

            // When the countdown reaches 0, one heal is applied and the timer reset; otherwise it
            // runs down by the frame time.
            if (health_HealTime.x <= 0)
            {
                Heal(health_HealValue);
                health_HealTime.Reset();
            }
            else health_HealTime.x -= Time.deltaTime;

        }
        public void Init_Health(float maxHealth)
        {
            Set_Health_Max(maxHealth);
            health_HealTime.Reset();
            Reset_Health();
        }

        public void Reset_Health()
        {
            health.Reset();
        }

        public float Get_Health_Cur()
        {
            return health.x;
        }
        /// <summary>
        /// The sign of value picks the path: positive calls Heal(value), negative calls
        /// Hurt(-value), so -10 becomes Hurt(10). Zero does nothing.
        /// </summary>
        public void Change_Health(float value, GameObject atker, Attack_Type atk_type)
        {
            float health_Pre = health.x;

            if (health.x + value > health_Pre)
            {
                Heal(value);
            }
            else if (health.x + value < health_Pre) Hurt(-value, atk_type);
        }

        public float Get_Health_Max()
        {
            return health.y;
        }
        public void Set_Health_Max(float health_Max, bool heal = false)
        {
            // An unchanged maximum returns early and raises no event.
            if (health.y == health_Max) return;

            // For example, raising the maximum from 100 to 120 with heal=true gives Heal(20).
            float addValue = health_Max - health.y;

            health.y = health_Max;
            // If the current value now exceeds the new maximum, the range is reset.
            if (Get_Health_Max() - Get_Health_Cur() < 0) health.Reset();
            //@ 是否增加当前血量
            else if (heal && addValue > 0) Heal(addValue);

            onHealthMaxChange?.Invoke(health_Max);
        }

        public float Get_Health_Per()
        {
            return health.Per_Cur;
        }
        public bool IsDead
        {
            get { return health.x <= 0; }
        }
        //HP的增加(r)和减少(r)
        public void Heal(float value)
        {
            // Both events receive the requested amount, not the change left after clamping.
            health.x += value;
            health.Clamp();
            onHeal?.Invoke(value);
            onHealthChange?.Invoke(value);
        }
        public void Hurt(float value, Attack_Type atk_type)
        {
            float health_Pre = health.x;
            health.x -= value;
            health.Clamp();
            onHurt?.Invoke(value);
            onHealthChange?.Invoke(value);
            // The death events fire once, on the hit that brings health to zero.
            if (health.x <= 0 && health_Pre > 0)
            {
                onDead?.Invoke(atk_type);
                Event_Module.Cal("kill_Count", atk_type, name);// 添加击杀信息
            }
        }

        #endregion Health_Base


    }
}
