/*
 * Drives one row of the store list. Awake finds the row's texts and three buttons and wires their
 * handlers, and InitBtn(Store) then fills the row from a store record. Every handler reads data,
 * so InitBtn(Store) must run before any click. Entering a store can first tear down the current
 * scene's spawned objects, then fetches the store and hands off to the load panel through static
 * LoadData fields. Closing calls the server, and on success clears the whole list panel and
 * removes the store by its slot. Reporting opens the statistics panel for the same record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Model;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using IO = Hotfix.IO;
using GameUtil = Hotfix.GameUtil;

public class StoreListBtn : MonoBehaviour
{
    /// <summary>
    /// 店铺数据
    /// </summary>
    public Store data;
    /// <summary>
    /// 名称
    /// </summary>
    public Text nameText;
    /// <summary>
    /// 状态
    /// </summary>
    public Text stateText;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button CloseBtn;
    /// <summary>
    /// 上报
    /// </summary>
    public Button ReportBtn;
    
    private void Awake()
    {
        // AddComponent runs Awake at once on an active object, so these fields are set before the
        // list panel calls InitBtn(Store) right after adding this component.
        InitBtn();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 初始化按钮
    /// </summary>
    public void InitBtn()
    {
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "Name");
        stateText = GameUtil.GetChildComponent<Text>(gameObject, "State");
        CloseBtn = GameUtil.GetChildComponent<Button>(gameObject, "CloseBtn");
        CloseBtn.onClick.AddListener(OnClose);
        // The Button on the row's own root object enters the store, while CloseBtn and ReportBtn
        // are children with handlers of their own.
        GameUtil.GetComponent<Button>(gameObject).onClick.AddListener(OnEnterMain);
		ReportBtn = GameUtil.GetChildComponent<Button>(gameObject, "ReportBtn");
		ReportBtn.onClick.AddListener(OnReport);
    }

    public void InitBtn(Store data)
    {
        this.data = data;
        // Name and layer go on two lines; for example, name A on layer 3 shows "A", a line break,
        // then 层3.
        nameText.text = data.Name + "\n" + "层" + data.Layer;
        // State 0 leaves CloseBtn visible, and states 1 and 2 hide it; any other value leaves both
        // stateText and CloseBtn as the prefab set them.
        if (data.State == 0)
        { 
            stateText.text = "正常营业";
        }
        else if (data.State == 1)
        {
            stateText.text = "已停业";
            CloseBtn.gameObject.SetActive(false);
        }
        else if (data.State == 2)
        {
            stateText.text = "被迫停业";
            CloseBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 进入主界面
    /// </summary>
    /// <returns></returns>
    public IEnumerator EnterMain(int id)
    {
        // Build index 4 is also the loadid set below, so entering from that scene first clears the
        // characters, shelves, trade tables and main panel already spawned there.
        if(SceneManager.GetActiveScene().buildIndex == 4)
        { 
            IO.playercharacterManager.ClearAllCustomerCharacter();
            IO.playercharacterManager.ClearAllShopEmployeeCharacter();
            IO.playercharacterManager.ClearAllSpecialCharacter();
            IO.playercharacterManager.ClearAllStoreManagerCharacter();

            IO.shelfcontainerManager.ClearAllShelfContainer();
            IO.tradetableManager.ClearAllTradeTable();
            IO.panelManager.ClearPanel(PanelType.MainPanel);
        }
        // Waits for the store fetch to finish before processing and building state is cleared and
        // the load is scheduled.
        yield return StartCoroutine(Util.GetStoreById<StoreListBtn>(this, id));
		IO.processingManager.ClearAllProcessing();
		IO.buildingManager.ClearAllBuilding();
        LoadData.loadid = 4;
        LoadData.open.Add(PanelType.MainPanel);
        LoadData.clear.Add(PanelType.StoreListPanel);
        LoadData.clear.Add(PanelType.FloorPanel);
        // This callback is deferred: when it runs, it looks up the MainPanel and FloorPanel
        // containers through panelManager and initialises MainPanel with FloorPanel's data and
        // this store's layer.
        LoadData.action = () => GameUtil.GetComponent<MainPanel>(IO.panelManager.GetPanelInfo(PanelType.MainPanel).container).InitPanel(GameUtil.GetComponent<FloorPanel>(IO.panelManager.GetPanelInfo(PanelType.FloorPanel).container).data, data.Layer);
        LoadData.bloadpanel = true;
        // LoadPanel is opened last, so every LoadData field above is already set when it opens.
        IO.panelManager.OpenPanel(PanelType.LoadPanel);


    }

    /// <summary>
    /// 关闭店铺
    /// </summary>
    /// <returns></returns>
    public IEnumerator Close(int id)
    {
        var url = Util.game + "/closeStore" + "?" +
        "id=" + id;
        // The id is numeric, so escaping the whole URL leaves the query intact.
        url = Uri.EscapeUriString(url);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            string json = webrequest.downloadHandler.text;
            var result = JsonConvert.DeserializeObject<JsonResult>(json);
            // Any non-success code is ignored, and the row stays in the list.
            if (result.code == (int)StatusType.success)
            {
                IO.panelManager.ClearPanel(PanelType.StoreListPanel);
                IO.storeManager.RemoveStore(data.Slot);
            }
        }
    }


    public void OnEnterMain()
    {
        StartCoroutine(EnterMain(data.Id));
    }

    public void OnClose()
    {
        StartCoroutine(Close(data.Id));
    }
	
	public void OnReport()
	{
		GameUtil.GetComponent<StatisticsPanel>(IO.panelManager.OpenPanel(PanelType.StatisticsPanel).container).InitPanel(data);
	}
}
