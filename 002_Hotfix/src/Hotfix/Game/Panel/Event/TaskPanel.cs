/*
 * Sets up the task panel's close control: Awake calls InitPanel, which finds the Button at
 * BG/BackBtn under this object and hooks it to OnHidePanel, which asks the panel manager to clear
 * TaskPanel.
 */
using Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public class TaskPanel : MonoBehaviour
    {
        public Button backbtn;
        
        
    
        private void Awake()
        {
            InitPanel();
        }
    
    
        // Start is called before the first frame update
        void Start()
        {
        
        }
    
        // Update is called once per frame
        void Update()
        {
        
        }
    
        public void InitPanel()
        {
            backbtn = gameObject.GetChildComponent<Button>("BG", "BackBtn");
            backbtn.onClick.AddListener(OnHidePanel);
        }
    
        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.TaskPanel);
        }
    }
}
