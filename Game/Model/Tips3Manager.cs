/*
 * Shows msg with the Tips3 prefab through Tips.Create; a null parent means the GUI root.
 */
using UnityEngine;

namespace Model
{
    /// <summary>
    /// 短暂提示3（Tips3）的管理器
    /// </summary>
    public class Tips3Manager : MonoBehaviour
    {
        public void CreateTips3(string msg, Transform parent = null)
        {
            Tips.Create("Tips3", msg, parent);
        }
    }
}
