/*
 * Info panel for a selected building or processing site. Its InitPanel overload sets either the
 * building or the processing model and writes a labelled name. OnEnterFloor clears the map
 * objects, fills the static LoadData fields and opens LoadPanel. The load action later opens
 * MainPanel with the chosen building. OnDispatchBtn passes the building to ProcesserListPanel.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;

public partial class FollowBuildingPanel : MonoBehaviour
{
    public BuildingModel building;
    public ProcessingModel ProcessingData;
    public Text infoText;
    public Button enterbtn;
    public Button dispatchBtn;
    public Button closebtn;

    void Start()
    {
    }

    public void InitPanel(BuildingModel buildingData)
    {
        building = buildingData;
        infoText.text = "商城名称" + buildingData.data.Name;
    }

    public void InitPanel(ProcessingModel ProcessingData)
    {
        this.ProcessingData = ProcessingData;
        infoText.text = "工厂名称" + ProcessingData.data.Name;
        // The enter button is hidden in processing mode because OnEnterFloor reads building.data.
        enterbtn.gameObject.SetActive(false);
    }

    public void OnEnterFloor()
    {
        Hotfix.IO.playercharacterManager.ClearAllProcesserCharacter();
        Hotfix.IO.processingManager.ClearAllProcessing();
        Hotfix.IO.buildingManager.ClearAllBuilding();
        LoadData.loadid = 4;
        LoadData.open.Add(PanelType.MainPanel);
        LoadData.clear.Add(PanelType.MapPanel);
        LoadData.bloadpanel = true;
        // The building is copied to a local first, so the delegate keeps this building even if the
        // field changes before the load finishes.
        Building data = building.data;
        LoadData.action = delegate
        {
            // The action opens MainPanel itself and hands it the building.
            MainPanel panel = Hotfix.GameUtil.GetComponent<MainPanel>(Hotfix.IO.panelManager.OpenPanel(PanelType.MainPanel).container);
            panel.InitPanel(data);
        };
        Hotfix.IO.panelManager.OpenPanel(PanelType.LoadPanel);
    }

    public void OnDispatchBtn()
    {
        Hotfix.IO.panelManager.OpenPanel(PanelType.ProcesserListPanel).container.GetComponent<ProcesserListPanel>().InitPanel(building);
    }

    public void OnHidePanel()
    {
        gameObject.SetActive(false);
    }
}
