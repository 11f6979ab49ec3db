/*
 * Creates the persistent HotfixManager object: a new GameObject is named, tagged, given a GManager
 * component, and kept across scene loads.
 */
using UnityEngine;
using Model;
using Hotfix;

namespace Hotfix
{
    public class Hotfix : MonoBehaviour
    {
        /// <summary>
        /// 热更新启动函数
        /// </summary>
        public static void InitHotfix()
        {
            // 这个函数负责实例化管理器 缺少管理器会报错
            GameObject go = new GameObject
            {
                name = "HotfixManager",
                tag = "HotfixManager"
            };

            GameUtil.AddComponent<GManager>(go);
            DontDestroyOnLoad(go);
        }
    }
}
