/*
 * Holds only a back button: Awake finds BG/BackBtn and wires it to remove the panel through the
 * panel manager under PanelType.ProcesserPanel.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public class ProcesserPanel : MonoBehaviour
{
    public Button backbtn;

    void Awake()
    {
        InitPanel();
    }
    void Start()
    {
       
    }


    void Update()
    {
        
    }

    private void InitPanel()
    {
        //initUI
        backbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "BackBtn");

        //AddListener
        backbtn.onClick.AddListener(OnHidePanel);



    }


    
    private void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.ProcesserPanel);
    }
}
