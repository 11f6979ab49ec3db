using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public partial class InheritancePanel : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        InitPanel();
    }

    // Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
    
    }
	
    /// <summary>
    /// 初始化继承界面
    /// </summary>
    public void InitPanel()
    {
        operatingbtn=GameUtil.GetChildComponent<Button>(gameObject,"OperatingBtn");
        operatingbtn.onClick.AddListener(OnOperatingBtn);
    }

    /// <summary>
    /// 监听继承按钮
    /// </summary>
    public void OnOperatingBtn()
    {
        // Queues MapPanel to open and this panel to be cleared before LoadPanel opens.
        LoadData.loadid = 2;
        LoadData.open.Add(PanelType.MapPanel);
        LoadData.clear.Add(PanelType.InheritancePanel);
        LoadData.bloadpanel = true;
        IO.panelManager.OpenPanel(PanelType.LoadPanel);
    }
}
