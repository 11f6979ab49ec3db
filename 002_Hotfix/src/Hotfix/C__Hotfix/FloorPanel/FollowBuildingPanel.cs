using Model;
using UnityEngine;
using UnityEngine.UI;

public class FollowBuildingPanel : MonoBehaviour
{
    public BuildingModel building;
    public ProcessingModel ProcessingData;
    public Text infoText;
    public Button enterbtn;
    public Button dispatchBtn;
    public Button closebtn;

    void Awake()
    {
        infoText = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
        enterbtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "EnterBtn");
        dispatchBtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "DispatchBtn");
        closebtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "CloseBtn");
        enterbtn.onClick.AddListener(OnEnterFloor);
        dispatchBtn.onClick.AddListener(OnDispatchBtn);
        closebtn.onClick.AddListener(OnHidePanel);
    }

    void Start()
    {
    }

    void Update()
    {
        if (building != null)
        {
            if (building.gameObject == null)
            {
                Destroy(gameObject);
                return;
            }
            Vector2 screenPos = Camera.main.WorldToScreenPoint(building.gameObject.transform.position);
            bool b = RectTransformUtility.ScreenPointToLocalPointInRectangle(Model.IO.gui.transform as RectTransform, screenPos, null, out screenPos);
            if (b)
            {
                screenPos.y += 300f;
                (transform as RectTransform).localPosition = screenPos;
            }
        }
        else
        {
            Destroy(gameObject);
        }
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
        enterbtn.gameObject.SetActive(false);
    }

    public void OnEnterFloor()
    {
        Hotfix.IO.playercharacterManager.ClearAllProcesserCharacter();
        Hotfix.IO.processingManager.ClearAllProcessing();
        Hotfix.IO.buildingManager.ClearAllBuilding();
        LoadData.loadid = 3;
        LoadData.open.Add(PanelType.MainPanel);
        LoadData.clear.Add(PanelType.MyItemPanel);
        LoadData.bloadpanel = true;
        Building data = building.data;
        LoadData.action = delegate
        {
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
