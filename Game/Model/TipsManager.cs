/*
 * Shows msg with the Tips prefab through Tips.Create; a null parent means the GUI root.
 */
using UnityEngine;

namespace Model
{
    /// <summary>
    /// 短暂提示（Tips）的管理器
    /// </summary>
    public class TipsManager : MonoBehaviour
    {
        public void CreateTips(string msg, Transform parent = null)
        {
            Tips.Create("Tips", msg, parent);
        }
    }
}
