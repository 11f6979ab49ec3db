/*
 * A static registry of the shared managers. Every field is null until GameStart.Awake assigns it,
 * so code that runs earlier sees nulls, and any code can reassign these public fields.
 */
using UnityEngine;

namespace Model
{
    /// <summary>
    /// 主工程的管理器入口，由 GameStart 在第一个场景里填好
    /// </summary>
    public class IO
    {
        /// <summary>
        /// UI 根物体
        /// </summary>
        public static GameObject gui;

        public static AudioSource audioSource;

        public static AssetManager assetManager;

        public static TipsWindowManager tipswindowManager;

        public static MapControllerManager mapcontrollerManager;

        public static TipsManager tipsManager;

        public static Tips2Manager tips2Manager;

        public static Tips3Manager tips3Manager;

        public static GuideManager guideManager;

        public static AdManager adManager;
    }
}
