/*
 * Shows msg with the Tips2 prefab through Tips.Create; a null parent means the GUI root.
 */
using UnityEngine;

namespace Model
{
    /// <summary>
    /// 短暂提示2（Tips2）的管理器
    /// </summary>
    public class Tips2Manager : MonoBehaviour
    {
        public void CreateTips2(string msg, Transform parent = null)
        {
            Tips.Create("Tips2", msg, parent);
        }
    }
}
