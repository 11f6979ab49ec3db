/*
 * Fills one row of the arrival list from a Delivery and lets the player collect it. Awake caches
 * the child texts. InitBtn then stores the delivery and renders it through InitRefresh. OnBuyBtn
 * runs GetDelivery, which calls the server and, on success, has the owning ArrivalTimePanel
 * rebuild the whole list, which recreates this row.
 */
using Hotfix;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ArrivalTimeBtn : MonoBehaviour
{
    public Delivery data;
    public Image iconimage;
    public Text nametext;
    public Text infotext;
    public Text info1text;
    public Text info2text;
    void Awake()
    {
        iconimage = GameUtil.GetChildComponent<Image>(gameObject, "Icon", "Icon");
        nametext = GameUtil.GetChildComponent<Text>(gameObject, "Name");
        infotext = GameUtil.GetChildComponent<Text>(gameObject, "Info");
        info1text = GameUtil.GetChildComponent<Text>(gameObject, "Info1");
        info2text = GameUtil.GetChildComponent<Text>(gameObject, "Info2");
    }
    public void InitBtn(Delivery data)
    {
        this.data = data;
        InitRefresh();
    }
    public void InitRefresh()
    {
        // Total value of the delivery is the sum of Price times Amount over its items; for
        // example, items priced 10 with amount 2 and priced 5 with amount 1 give 25.
        int num = 0;
        foreach (var item in data.DeliveryItems)
        {
            // Appends one "Name*Amount" line per item to whatever the name text already holds.
            nametext.text += item.Item.Name + "*" + item.Amount + "\n";
            num = num + item.Item.Price * item.Amount;
        }
        infotext.text = "类型\n" + "来源:" + data.FromName + "\n" + "金额\n" + num + "\n" + "商品:";
        foreach (var item in data.DeliveryItems)
        {
            infotext.text += item.Item.Name + "\n";
        }
        // States other than Initial and Sent leave the status text as it was.
        switch (data.State)
        {
            case DeliveryState.Initial:
                info2text.text = "状态:" + "等待派送";
                break;
            case DeliveryState.Sent:
                info2text.text = "状态:" + "运输中";
                break;
            default:
                break;
        }


    }
    public void OnBuyBtn()
    {
        StartCoroutine(GetDelivery());
    }
    public IEnumerator GetDelivery()
    {
        // The delivery id, its store id and the current user id identify the request, and the
        // whole URL is escaped afterwards.
        string url = Model.Util.game + "/getDelivery?deliveryId=" + data.Id + "&storeId=" + data.StoreId + "&userId=" + UserData.user.Id;
        url = System.Uri.EscapeUriString(url);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            // Only a success code triggers the list refresh. Other codes change nothing, and
            // network or HTTP errors are only logged.
            if (result.code == (int)StatusType.success)
            {
                var panel1 = GameUtil.GetComponent<ArrivalTimePanel>(IO.panelManager.GetPanelInfo(PanelType.ArrivalTimePanel).container);
                panel1.InitRefresh();
            }
        }
    }
}
