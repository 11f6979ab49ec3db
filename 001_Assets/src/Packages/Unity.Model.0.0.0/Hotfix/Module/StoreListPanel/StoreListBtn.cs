using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Hotfix;
using Fantasy;
using Fantasy.Map;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.SceneManagement;
using System;
using static Hotfix.IO;


public class StoreListBtn : MonoBehaviour
{
    public Store data;
    public Text nameText;
    public Text stateText;
    public Button CloseBtn;
    public Button ReportBtn;
    void Awake()
    {
        InitBtn();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void InitBtn()
    {
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "Name");
        stateText = GameUtil.GetChildComponent<Text>(gameObject, "State");
        CloseBtn = GameUtil.GetChildComponent<Button>(gameObject, "CloseBtn");
        ReportBtn = GameUtil.GetChildComponent<Button>(gameObject, "ReportBtn");
        ReportBtn.onClick.AddListener(OnReport);
    }

    public void InitBtn(Store data)
    {
        this.data = data;
        nameText.text = data.Name + "\n层" + data.Layer;
        if (data.State == 0)
            stateText.text = "正常营业";
        if (data.State == 1)
        {
            stateText.text = "已停业";
            CloseBtn.gameObject.SetActive(false);
        }
        if (data.State == 2)
        {
            stateText.text = "被迫停业";
            CloseBtn.gameObject.SetActive(false);
        }
    }

    //进入商店
    public IEnumerator EnterMain(int id)
    {
        //清零player店铺内物体
        if (SceneManager.GetActiveScene().buildIndex == (int)SceneType.Main)
        {
            playercharacterManager.ClearAllCustomerCharacter();
            playercharacterManager.ClearAllShopEmployeeCharacter();
            playercharacterManager.ClearAllSpecialCharacter();
            playercharacterManager.ClearAllStoreManagerCharacter();
            shelfcontainerManager.ClearAllShelfContainer();
            tradetableManager.ClearAllTradeTable();
            panelManager.ClearPanel(PanelType.MainPanel);
        }
        yield return StartCoroutine(Model.Util.GetStoreById<StoreListBtn>(this, id));
        //清零player主场景物体
        processingManager.ClearAllProcessing();
        buildingManager.ClearAllBuilding();
        LoadData.loadid = (int)SceneType.Main;
        LoadData.open.Add(PanelType.MainPanel);
        LoadData.clear.Add(PanelType.StoreListPanel);
        LoadData.clear.Add(PanelType.HomePanel);
        LoadData.bloadpanel = true;
        panelManager.OpenPanel(PanelType.Load);
    }
    public IEnumerator Close(int id)
    {
        var url = Uri.EscapeUriString(Model.Util.game + "/closeStore?id=" + id);
        var webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            var response = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (response.code == 1)
            {
                panelManager.ClearPanel(PanelType.StoreListPanel);
                storeManager.RemoveStore(data.Slot);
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
        panelManager.OpenPanel(PanelType.StatisticsPanel);
    }
}
