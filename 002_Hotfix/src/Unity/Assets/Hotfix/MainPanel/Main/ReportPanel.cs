/*
 * Message panel that shows a title line and body text and closes itself from its back button.
 * Awake finds the widgets, so InitPanel(string, string) only works after Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;
using Model;

namespace Hotfix
{
    public class ReportPanel : MonoBehaviour
    {
        public Button backBtn;
        public Text tips;
        public Text info;

        public void Awake()
        {
            InitPanel();
        }
        public void Start()
        {
        }
        public void InitPanel()
        {
            this.backBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "Tips", "BackBtn");
            this.tips = GameUtil.GetChildComponent<Text>(this.gameObject, "BG", "Tips", "Text");
            this.info = GameUtil.GetChildComponent<Text>(this.gameObject, "BG", "Info");
            this.backBtn.onClick.AddListener(OnBackBtn);
        }
        /// <summary>
        /// Sets the text only; calling it again overwrites both fields.
        /// </summary>
        public void InitPanel(string tips,string info)
        {
            this.tips.text = tips;
            this.info.text = info;
        }
        public void OnBackBtn()
        {
            IO.panelManager.ClearPanel(PanelType.ReportPanel);
        }
    }
}
