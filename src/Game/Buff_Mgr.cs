using UnityEngine;
namespace Game
{
    /// <summary>
    /// Buff管理器
    /// </summary>
    public class Buff_Mgr : MonoBehaviour
    {
        /// <summary>
        /// 初始化
        /// </summary>
        private void Start()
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
