using Hotfix;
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

    // Use this for initialization
    void Awake()
    {
        infoText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
        enterbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "EnterBtn");
        dispatchBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "DispatchBtn");
        closebtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "CloseBtn");

        enterbtn.onClick.AddListener(OnEnterFloor);
        dispatchBtn.onClick.AddListener(OnDispatchBtn);
        closebtn.onClick.AddListener(OnHidePanel);
    }

    void Start()
    {
        
    }
	
    // Update is called once per frame
    void Update()
    {
        if (building != null)
        {
            if (building.gameObject == null)
            {
                Destroy(gameObject);
                return;
            }

            Vector2 moveBtn;
            moveBtn = Camera.main.WorldToScreenPoint(building.gameObject.transform.position);
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                Model.IO.gui.transform as RectTransform, moveBtn
                , null, out moveBtn))
            {
                moveBtn.y+=300;
                (transform as RectTransform).localPosition = moveBtn;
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
        infoText.text ="商城名称"+ buildingData.data.Name;
    }

    public void InitPanel(ProcessingModel ProcessingData)
    {
        this.ProcessingData = ProcessingData;
        infoText.text = "工厂名称" + ProcessingData.data.Name;
        enterbtn.gameObject.SetActive(false);
    }

    public void OnEnterFloor()
    {
        IO.playercharacterManager.ClearAllProcesserCharacter();
        IO.processingManager.ClearAllProcessing();
        IO.buildingManager.ClearAllBuilding();
        LoadData.loadid = 3;
        LoadData.open.Add(PanelType.MainPanel);
        LoadData.clear.Add(PanelType.BuildingPanel);
        LoadData.bloadpanel=true;
        Building data = building.data;
        LoadData.action = () => { GameUtil.GetComponent<MainPanel>(IO.panelManager.OpenPanel(PanelType.MainPanel).container).InitPanel(data); };
        IO.panelManager.OpenPanel(PanelType.LoadPanel);
    }

    public void OnDispatchBtn()
    {
        IO.panelManager.OpenPanel(PanelType.ProcesserListPanel).container.GetComponent<ProcesserListPanel>().InitPanel(building);
    }

    public void OnHidePanel()
    {
        gameObject.SetActive(false);
    }
}
