/*
 * Two-choice panel: each button passes its choice to the open StartAnimatorPanel through Next and
 * then closes this panel.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public class SelectWorkPanel:MonoBehaviour
    {
        public Button jobBtn;
        public Button pioneerBtn;
        private void Awake()
        {
            jobBtn = GameUtil.GetChildComponent<Button>(this.gameObject,"BG","JobBtn");
            pioneerBtn = GameUtil.GetChildComponent<Button>(this.gameObject,"BG","PioneerBtn");
            jobBtn.onClick.AddListener(OnJobBtn);
            pioneerBtn.onClick.AddListener(OnPioneerBtn);
        }
        public void OnJobBtn()
        {
            // StartAnimatorPanel must be open, since GetPanelInfo's container is read directly;
            // the job button passes 1 and the pioneer button passes 2.
            StartAnimatorPanel panel = IO.panelManager.GetPanelInfo(PanelType.StartAnimatorPanel).container.GetComponent<StartAnimatorPanel>();
            panel.Next(1);
            // Closing comes after Next, so the choice is delivered before this panel is removed.
            OnHidePanel();	
        }
        public void OnPioneerBtn()
        {
            StartAnimatorPanel panel = IO.panelManager.GetPanelInfo(PanelType.StartAnimatorPanel).container.GetComponent<StartAnimatorPanel>();
            panel.Next(2);
            OnHidePanel();	
        }
        /// <summary>
        /// Both buttons end here, and no other path in this class closes the panel.
        /// </summary>
        void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.SelectWorkPanel);
        }
        
    }
}
