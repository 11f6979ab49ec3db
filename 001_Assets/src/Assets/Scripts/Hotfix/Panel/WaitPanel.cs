using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Hotfix;
using Model;

public class WaitPanel : MonoBehaviour
{
    public Button backbtn;
    public GameObject content;
    private void Awake()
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
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        content= GameUtil.GetChildGameObject(gameObject,"Scroll View", "Viewport", "Content");
        
        backbtn.onClick.AddListener(OnHidePanel);
    }

    private void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.WaitPanel);
    }
}
