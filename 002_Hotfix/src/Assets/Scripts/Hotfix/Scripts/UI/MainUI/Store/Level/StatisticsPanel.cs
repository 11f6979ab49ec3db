/*
 * Shows a store's trade statistics. Awake finds three tab panels, their tab buttons and panel1's
 * text fields, and starts with panel2 and panel3 hidden. InitPanel(Store) then requests the profit
 * endpoint for that store. It writes the returned figures, plus the player's current gold, into
 * panel1's texts. The three tab handlers switch which panel is active, and back clears the panel.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Newtonsoft.Json;
using Model;
using IO = Hotfix.IO;
using GameUtil = Hotfix.GameUtil;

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

    private void Awake()
    {
        InitPanel();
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
    /// 初始化面板
    /// </summary>
    public void InitPanel()
    {
        // BackBtn sits under BG, while the tab panels and tab buttons are direct children of this
        // object.
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        panel1 = GameUtil.GetChildGameObject(gameObject, "Panel1");
        panel2 = GameUtil.GetChildGameObject(gameObject, "Panel2");
        panel3 = GameUtil.GetChildGameObject(gameObject, "Panel3");
        defaultbtn = GameUtil.GetChildComponent<Button>(gameObject, "DefaultBtn");
        wagebtn = GameUtil.GetChildComponent<Button>(gameObject, "WageBtn");
        rentbtn = GameUtil.GetChildComponent<Button>(gameObject, "RentBtn");

        //panel1
        toalearntext = GameUtil.GetChildComponent<Text>(panel1, "ToalearnText");
        totalbuytimestext = GameUtil.GetChildComponent<Text>(panel1, "TotalbuytimesText");
        profitratetext = GameUtil.GetChildComponent<Text>(panel1, "ProfitrateText");
        totalguesttext = GameUtil.GetChildComponent<Text>(panel1, "TotalguestText");
        totalguestyestext = GameUtil.GetChildComponent<Text>(panel1, "TotalguestyesText");
        totalguestnotext = GameUtil.GetChildComponent<Text>(panel1, "TotalguestnoText");
        goldtext = GameUtil.GetChildComponent<Text>(panel1, "GoldText");


  

        backbtn.onClick.AddListener(OnHidePanel);

        defaultbtn.onClick.AddListener(OnShowPanel1);
        wagebtn.onClick.AddListener(OnShowPanel2);
        rentbtn.onClick.AddListener(OnShowPanel3);
        // panel1 keeps its prefab state; only panel2 and panel3 are hidden at start.
        panel2.SetActive(false);
        panel3.SetActive(false);
    }

    public void InitPanel(Store data)
    {
        // Only the store Id is used here; every figure comes from the server response.
        StartCoroutine(Profit(data.Id));
    }

    public IEnumerator Profit(int storeId)
    {
        var url = Util.game + "/profit" + "?" +
        "storeId=" + storeId;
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
            if (result.code == (int)StatusType.success)
            {
                // info is turned back into text and parsed as Statistics.
                var data = JsonConvert.DeserializeObject<Statistics>(result.info.ToString());
                toalearntext.text = "总交易额" + data.ToalEarn.ToString();
				totalbuytimestext.text = "总成交次数" + data.TotalBuyTimes.ToString();
				// A negative rate gets the loss label, and zero or positive gets the profit label;
				// for example, -0.5 shows loss and 0 shows profit.
				if(data.ProfitRate < 0){
					profitratetext.text = "利润率" + data.ProfitRate.ToString() + " 亏损ing";
				} else {
					profitratetext.text = "利润率" + data.ProfitRate.ToString() + " 盈利ing";
				}
				
				totalguesttext.text = "总顾客数" + data.TotalGuest.ToString();
				totalguestyestext.text = "总有效顾客数" + data.TotalBuyTimes.ToString();
				// Lost customers are derived as TotalGuest minus TotalBuyTimes; for example, 50
				// guests and 30 buys show 20.
				totalguestnotext.text = "总流失顾客数" + (data.TotalGuest - data.TotalBuyTimes).ToString();
				// Gold is read from local UserData, not from this response.
				goldtext.text = "金币" + UserData.user.Gold.ToString();
            }
        }
    }

	/// <summary>
	/// 全部
	/// </summary>
	public void OnShowPanel1()
	{
		// Each tab handler sets all three panels, so exactly one is visible whatever was shown
		// before.
		panel1.SetActive(true);
		panel2.SetActive(false);
		panel3.SetActive(false);
	}

	/// <summary>
	/// 工资
	/// </summary>
	public void OnShowPanel2()
	{
		panel1.SetActive(false);
		panel2.SetActive(true);
		panel3.SetActive(false);
	}

	/// <summary>
	/// 租金
	/// </summary>
	public void OnShowPanel3()
	{
		panel1.SetActive(false);
		panel2.SetActive(false);
		panel3.SetActive(true);
	}


	/// <summary>
	/// 关闭按钮
	/// </summary>
	public void OnHidePanel()
	{
        IO.panelManager.ClearPanel(PanelType.StatisticsPanel);
	}
}
