/*
 * Init fills in the title, message and button captions and wires both buttons, and OnComplete
 * stores the callback. Either click destroys the window and reports true for OK or false for
 * Cancel. The callback is read at click time, so it can be set after Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Hotfix;

namespace Model
{
    /// <summary>
    /// 提示框：标题、内容、确认和取消按钮，点击后回调选择并关闭
    /// </summary>
    public class TipsWindow : MonoBehaviour
    {
        private Action<bool> complete;

        public void Init(string title, string msg, string ok, string cancel)
        {
            gameObject.GetChildComponent<Text>("Title").text = title;
            gameObject.GetChildComponent<Text>("Text").text = msg;
            Button okBtn = gameObject.GetChildComponent<Button>("OkBtn");
            okBtn.gameObject.GetChildComponent<Text>("Text").text = ok;
            okBtn.onClick.AddListener(() => Close(true));
            Button cancelBtn = gameObject.GetChildComponent<Button>("CancelBtn");
            cancelBtn.gameObject.GetChildComponent<Text>("Text").text = cancel;
            cancelBtn.onClick.AddListener(() => Close(false));
            // Only null hides Cancel; an empty string still shows it.
            cancelBtn.gameObject.SetActive(cancel != null);
            transform.SetAsLastSibling();
        }

        /// <summary>
        /// 设置关闭时的回调，参数为是否确认
        /// </summary>
        public void OnComplete(Action<bool> confirmed)
        {
            complete = confirmed;
        }

        private void Close(bool confirmed)
        {
            // Destroy takes effect at the end of the frame, so the callback runs while the window
            // still exists. A null callback is skipped.
            Destroy(gameObject);
            complete?.Invoke(confirmed);
        }
    }
}
