using MELNOTIX.FWW.Tools;
using Model;
using Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Newtonsoft.Json;
using Hotfix;
using Hotfix.BuildingPanel;
using Hotfix.CarPanel;
using Hotfix.FloorPanel;
using Hotfix.GuidePanel;
using Hotfix.MainPanel;
using Hotfix.Processing;
using Hotfix.ProcessingShop;
using Hotfix.ProcessingStorePanel;

public class BuildingPanel : MonoBehaviour
{

    public BuildingModel buildingData;

    public ProcessingModel ProcessingData;

    public Button backbtn;

    public Button sendbtn;

    public Button enterbtn;

    public Button buybtn;

    public Text infoText;

    void Awake()
    {
        backbtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BackBtn");
        sendbtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "SendBtn");
        enterbtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "EnterBtn");
        buybtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "BuyBtn");
        infoText = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");

        backbtn.onClick.AddListener(OnHidePanel);
        enterbtn.onClick.AddListener(OnEnter);
        sendbtn.onClick.AddListener(OnSend);
        buybtn.onClick.AddListener(OnBuy);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void InitPanel(BuildingModel buildingData)
    {
        this.buildingData = buildingData;
        infoText.text = "商城名称" + buildingData.data.Name + "\n" + "楼层数" + buildingData.data.LayerNum;
        buybtn.gameObject.SetActive(false);
    }

    public void InitPanel(ProcessingModel ProcessingData)
    {
        this.ProcessingData = ProcessingData;
        infoText.text = "工厂名称" + ProcessingData.data.Name;
        enterbtn.gameObject.SetActive(false);
    }

    void OnEnter()
    {
        Hotfix.IO.processingManager.ClearAllProcessing();
        Hotfix.IO.buildingManager.ClearAllBuilding();
        Hotfix.IO.panelManager.ClearPanel(PanelType.BuildingPanel);
        Hotfix.IO.panelManager.ClearPanel(PanelType.CarPanel);

        FloorPanel panel = Hotfix.GameUtil.GetComponent<FloorPanel>(Hotfix.IO.panelManager.OpenPanel(PanelType.FloorPanel).container);
        panel.InitPanel(buildingData.data);
    }

    public void OnSend()
    {
        if (buildingData != null)
        {
            Hotfix.GameUtil.GetComponent<ProcesserListPanel>(Hotfix.IO.panelManager.OpenPanel(PanelType.ProcessingListPanel).container).InitPanel(buildingData);
        }

        if (ProcessingData != null)
        {
            Hotfix.GameUtil.GetComponent<ProcesserListPanel>(Hotfix.IO.panelManager.OpenPanel(PanelType.ProcessingListPanel).container).InitPanel(ProcessingData);
        }
    }

    public void OnBuy()
    {
        Hotfix.GameUtil.GetComponent<ProcessingStoreListPanel>(Hotfix.IO.panelManager.OpenPanel(PanelType.ProcessingStoreListPanel).container).ProcessingData = ProcessingData;
    }

    void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.BuildingPanel);
    }

}
