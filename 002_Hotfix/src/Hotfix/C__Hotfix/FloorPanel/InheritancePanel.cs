using Model;
using UnityEngine;
using UnityEngine.UI;

public class InheritancePanel : MonoBehaviour
{
    public Button operatingbtn;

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

    public void InitPanel()
    {
        operatingbtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "OperatingBtn");
        operatingbtn.onClick.AddListener(OnOperatingBtn);
    }

    public void OnOperatingBtn()
    {
        LoadData.loadid = 2;
        LoadData.open.Add(PanelType.MyItemPanel);
        LoadData.clear.Add(PanelType.InheritancePanel);
        LoadData.bloadpanel = true;
        Hotfix.IO.panelManager.OpenPanel(PanelType.LoadPanel);
    }
}
