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
using System;
using static Hotfix.IO;


public class StatisticsPanel : MonoBehaviour
{
    public Button backbtn;
    public Button defaultbtn;
    public Button wagebtn;
    public Button rentbtn;
    public Text toalearntext;
    public Text totalbuytimestext;
    public Text profitratetext;
    public Text totalguesttext;
    public Text totalguestyestext;
    public Text totalguestnotext;
    public Text goldtext;
    public GameObject panel1;
    public GameObject panel2;
    public GameObject panel3;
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
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        panel1 = GameUtil.GetChildGameObject(gameObject, "Panel1");
        panel2 = GameUtil.GetChildGameObject(gameObject, "Panel2");
        panel3 = GameUtil.GetChildGameObject(gameObject, "Panel3");
        defaultbtn = GameUtil.GetChildComponent<Button>(gameObject, "DefaultBtn");
        wagebtn = GameUtil.GetChildComponent<Button>(gameObject, "WageBtn");
        rentbtn = GameUtil.GetChildComponent<Button>(gameObject, "RentBtn");
        toalearntext = GameUtil.GetChildComponent<Text>(panel1, "ToalearnText");
        totalbuytimestext = GameUtil.GetChildComponent<Text>(panel1, "TotalbuytimesText");
        profitratetext = GameUtil.GetChildComponent<Text>(panel1, "ProfitrateText");
        totalguesttext = GameUtil.GetChildComponent<Text>(panel1, "TotalguestText");
        totalguestyestext = GameUtil.GetChildComponent<Text>(panel1, "TotalguestyesText");
        totalguestnotext = GameUtil.GetChildComponent<Text>(panel1, "TotalguestnoText");
        goldtext = GameUtil.GetChildComponent<Text>(panel1, "GoldText");
        backbtn.onClick.AddListener(OnHidePanel);
        StartCoroutine(Profit());
        defaultbtn.onClick.AddListener(OnShowPanel1);
        wagebtn.onClick.AddListener(OnShowPanel2);
        rentbtn.onClick.AddListener(OnShowPanel3);
        panel2.SetActive(false);
        panel3.SetActive(false);
    }
    public IEnumerator Profit()
    {
        var url = Uri.EscapeUriString(Model.Util.game + "/profit?storeId=" + UserData.store.Id);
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
                Statistics result = JsonConvert.DeserializeObject<Statistics>(response.info.ToString());
                toalearntext.text = "总交易额" + result.ToalEarn.ToString();
                totalbuytimestext.text = "总成交次数" + result.TotalBuyTimes.ToString();
                if (result.ProfitRate < 0)
                {
                    profitratetext.text = "利润率" + result.ProfitRate.ToString() + " 亏损ing";
                }
                else
                {
                    profitratetext.text = "利润率" + result.ProfitRate.ToString() + " 盈利ing";
                }

                totalguesttext.text = "总顾客数" + result.TotalGuest.ToString();
                totalguestyestext.text = "总有效顾客数" + (result.TotalBuyTimes).ToString();
                totalguestnotext.text = "总流失顾客数" + (result.TotalGuest - result.TotalBuyTimes).ToString();
                goldtext.text = "金币" + UserData.user.Gold.ToString();
            }
        }
    }
    public void OnShowPanel1()
    {
        panel1.SetActive(true);
        panel2.SetActive(false);
        panel3.SetActive(false);
    }
    public void OnShowPanel2()
    {
        panel1.SetActive(false);
        panel2.SetActive(true);
        panel3.SetActive(false);
    }
    public void OnShowPanel3()
    {
        panel1.SetActive(false);
        panel2.SetActive(false);
        panel3.SetActive(true);
    }
    public void OnHidePanel()
    {
        panelManager.ClearPanel(PanelType.StatisticsPanel);
    }
}
