/*
 * Loads the TipsWindow UI prefab under the GUI root, initialises it and sets onComplete, which may
 * be null. The returned window lets callers replace the callback later.
 */
using UnityEngine;
namespace Model
{
    /// <summary>
    /// 提示框管理器
    /// </summary>
    public class TipsWindowManager : MonoBehaviour
    {
        /// <summary>
        /// 在 GUI 最上层弹出提示框；cancel 为空时只有确认按钮
        /// </summary>
        public TipsWindow CreateTipsWindow(string title, string msg, string ok, string cancel = null, System.Action<bool> onComplete = null)
        {
            TipsWindow window = Hotfix.GameUtil.AddComponent<TipsWindow>(IO.assetManager.LoadGameObject("TipsWindow", false, IO.gui.transform, false, AssetType.UI));
            window.Init(title, msg, ok, cancel);
            window.OnComplete(onComplete);
            return window;
        }
    }
}
