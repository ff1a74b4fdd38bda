using UnityEngine;
namespace Game
{
    /// <summary>
    /// Buff数据结构
    /// </summary>
    [System.Serializable]
    public class Buff_Data
    {
        /// <summary>
        /// Buff名称
        /// </summary>
        public string name;
        /// <summary>
        /// Buff持续时间
        /// </summary>
        public float duration;
    }
}
