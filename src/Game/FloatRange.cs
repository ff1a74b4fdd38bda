/*
 * Holds a serializable min/max pair of floats that can be read as a range or as a current value
 * against a maximum. Random picks a float between the two bounds. Random_Int truncates both bounds
 * to int and adds one to the upper bound, so min 1.7 and max 3.2 yield 1, 2 or 3. Per_Cur gives
 * min's share of max measured from 0, so min 4 and max 10 give 0.4. Reset copies max into min.
 */
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public struct FloatRange
    {
        public FloatRange(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        #region 数据

        /// <summary>
        /// 最小值
        /// </summary>
        public float min;
        /// <summary>
        /// 最大值
        /// </summary>
        public float max;

        /// <summary>
        /// 最小值
        /// </summary>
        public float x { get { return min; } set { min = value; } }
        /// <summary>
        /// 最大值
        /// </summary>
        public float y { get { return max; } set { max = value; } }
        /// <summary>
        /// 获取最小值到最大值间的随机值
        /// </summary>
        public float Random { get { return UnityEngine.Random.Range(min, max); } }
        /// <summary>
        /// 最小值与最大值强转为int整型,再获取其间的随机整数(含最大值)
        /// </summary>
        public int Random_Int { get { return UnityEngine.Random.Range((int)min, (int)max + 1); } }
        /// <summary>
        /// 最小值与最大值都是0
        /// </summary>
        public bool IsZero { get { return (min <= 0 && max <= 0); } }
        /// <summary>
        /// 最小值大于最大值
        /// </summary>
        public bool IsMax { get { return (min >= max); } }
        /// <summary>
        /// 最小值小于0
        /// </summary>
        public bool IsMin { get { return (min <= 0); } }
        /// <summary>
        /// 重置到最小值
        /// </summary>
        public void Reset() { this.min = this.max; }
        /// <summary>
        /// 将数值限制在合理区间
        /// </summary>
        public void Clamp()
        {
            // Keeps min within 0..max; when max is negative, the second check leaves min equal to
            // that negative max.
            if (min < 0) min = 0;
            if (min > max) min = max;
        }
        /// <summary>
        /// 最小值占最大值的比例
        /// </summary>
        public float Per_Cur { get { return LerpInverse(min); } }
        //--
        public float LerpInverse(float value) { return Mathf.InverseLerp(0, max, value); }
        /// <summary>
        /// Interpolates from min to max, while LerpInverse measures from 0, so the two undo each
        /// other only when min is 0.
        /// </summary>
        public float Lerp(float value) { return Mathf.Lerp(this.min, this.max, value); }
        #endregion
    }
}
