/*
 * Offers two buttons during the intro. Each handler writes isStartBusiness on the
 * StartAnimatorPanel component reached through the panel manager, then clears this panel, which
 * ends the click block that StartAnimatorPanel's Update keeps while this panel is open.
 */
using Model;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Hotfix
{
    //开始动画选项
    public class StartBusinessPanel : MonoBehaviour
    {
        public Button btn1;
        public Button btn2;
        void Start()
        {
            btn1 = GameUtil.GetChildComponent<Button>(gameObject, "Btn1");
            btn2 = GameUtil.GetChildComponent<Button>(gameObject, "Btn2");
            btn1.onClick.AddListener(OnBtn1);
            btn2.onClick.AddListener(OnBtn2);

        }

        void Update()
        {

        }

        public void OnBtn1()
        {
            // True here selects the p3[1] branch of page three; OnBtn2 writes false for the p3[2]
            // branch.
            IO.panelManager.GetPanelInfo(PanelType.StartAnimatorPanel).container.GetComponent<StartAnimatorPanel>().isStartBusiness = true;
            IO.panelManager.ClearPanel(PanelType.StartBusinessPanel);
        }
        public void OnBtn2()
        {
            IO.panelManager.GetPanelInfo(PanelType.StartAnimatorPanel).container.GetComponent<StartAnimatorPanel>().isStartBusiness = false;
            IO.panelManager.ClearPanel(PanelType.StartBusinessPanel);
        }
    }
}
