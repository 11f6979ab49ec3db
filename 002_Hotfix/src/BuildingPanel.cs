/*
 * Shows details for either a mall building or a processing plant picked on the map, with back,
 * send, enter and buy buttons. Which InitPanel overload runs decides the mode: the building
 * overload hides buy, and the processing overload hides enter. OnSend opens ProcesserListPanel for
 * whichever data is set. OnEnter leaves the map for the building's FloorPanel, and OnBuy hands the
 * processing data to the store list panel.
 */
using DG.Tweening;
using Hotfix;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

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
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BackBtn");
        sendbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "SendBtn");
        enterbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "EnterBtn");
        buybtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BuyBtn");
        infoText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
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
        // Buying applies only to processing plants.
        buybtn.gameObject.SetActive(false);      
    }
    public void InitPanel(ProcessingModel ProcessingData)
    {
        this.ProcessingData = ProcessingData;
        infoText.text="工厂名称"+ProcessingData.data.Name ;
        // Processing plants get no enter button.
        enterbtn.gameObject.SetActive(false);
    }
    private void OnEnter()
    {
        // Map objects and both map panels are removed before FloorPanel opens, so the floor view
        // starts from an empty scene.
        IO.processingManager.ClearAllProcessing();
        IO.buildingManager.ClearAllBuilding();
        IO.panelManager.ClearPanel(PanelType.BuildingPanel);
        IO.panelManager.ClearPanel(PanelType.MapPanel);
        var panel = GameUtil.GetComponent<FloorPanel>(IO.panelManager.OpenPanel(PanelType.FloorPanel).container);

        panel.InitPanel(buildingData.data);
    }
    public void OnSend()
    {
        // Each non-null data field opens the list panel initialised for its kind.
        if (buildingData != null)
        {
            var panel = GameUtil.GetComponent<ProcesserListPanel>(IO.panelManager.OpenPanel(PanelType.ProcesserListPanel).container);
            panel.InitPanel(buildingData);
        }
        if (ProcessingData != null)
        {
            var panel = GameUtil.GetComponent<ProcesserListPanel>(IO.panelManager.OpenPanel(PanelType.ProcesserListPanel).container);
            panel.InitPanel(ProcessingData);
        }
    }
    public void OnBuy()
    {
        var panel = GameUtil.GetComponent<ProcessingStoreListPanel>(IO.panelManager.OpenPanel(PanelType.ProcessingStoreListPanel).container);
        // ProcessingData is assigned to the opened panel directly instead of through an InitPanel
        // call.
        panel.ProcessingData = ProcessingData;
    }
    private void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.BuildingPanel);
    }
}
