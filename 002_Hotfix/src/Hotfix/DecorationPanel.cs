/*
 * Panel whose only action is closing itself: Awake wires the BG/BackBtn button to clear
 * DecorationPanel through the panel manager.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public class DecorationPanel : MonoBehaviour
    {
        public Button backbtn;
        private void Awake()
        {
            InitPanel();
        }

        private void Start()
        {

        }

        private void Update()
        {

        }

        public void InitPanel()
        {
            backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
            backbtn.onClick.AddListener(OnHidePanel);
        }

        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.DecorationPanel);
        }
    }
}
