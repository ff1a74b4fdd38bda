using UnityEngine;
namespace Game
{
    /// <summary>
    /// Buff插槽
    /// </summary>
    public class Buff_Slot : MonoBehaviour
    {
        /// <summary>
        /// 初始化
        /// </summary>
        void Start()
        {

        }

        /// <summary>
        /// 更新函数
        /// </summary>
        void Update()
        {

        }
    }
}
