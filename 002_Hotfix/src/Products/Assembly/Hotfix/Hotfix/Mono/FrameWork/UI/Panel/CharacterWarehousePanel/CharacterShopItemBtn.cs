/*
 * A shop entry that shows one character for sale and buys it. Awake finds the widgets and binds
 * the buy button; InitBtn(Character) stores the data and renders the icon, name and price. A click
 * sends a characterBuy GET request for one unit. On a success code the price is taken off the
 * local gold, MainPanel and CharacterShopPanel are refreshed, and this entry is removed from the
 * shop's list and destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using UnityEngine.Events;
using Hotfix;
using Model;
using DG.Tweening;
using static Hotfix.IO;

/// <summary>
/// 店员商店条目按钮
/// </summary>
public class CharacterShopItemBtn : MonoBehaviour
{
    /// <summary>
    /// Set by InitBtn; both InitRefresh and BuyCharacter read it, so InitBtn must run before a
    /// click.
    /// </summary>
    public Character data;//店员数据
    public Image iconimage;
    public Image bgimage;
    public Text nametext;
    public Text recruitmentfeestext;
    public Button buybtn;

    // Use this for initialization
    void Awake()
    {
        InitBtn();
    }

    public void InitBtn()
    {
        bgimage = GameUtil.GetChildComponent<Image>(this.gameObject, "BG");
        nametext = GameUtil.GetChildComponent<Text>(this.gameObject, "Name");
        recruitmentfeestext = GameUtil.GetChildComponent<Text>(this.gameObject, "RecruitmentFees");
        buybtn= GameUtil.GetChildComponent<Button>(this.gameObject, "BuyBtn");
        iconimage = GameUtil.GetChildComponent<Image>(this.gameObject, "Icon");

        buybtn.onClick.AddListener(OnBuyBtn);
    }

    //初始化组件
    public void InitBtn(Character data)
    {
        this.data = data;
        InitRefresh();
    }

    //刷新组件
    public void InitRefresh()
    {
        GameUtil.SetBackground(data.Img.ToString(), iconimage, AssetType.角色底图, AssetType.店员图集);
        //渲染招募花费
        recruitmentfeestext.text = "￥<size=24><color=#4889E2>" + data.Price + "/月</color></size>";
        nametext.text = data.Name;
    }

    //购买按钮响应函数
    public void OnBuyBtn()
    {
        StartCoroutine(BuyCharacter());
    }

    //购买接口
    public IEnumerator BuyCharacter()
    {
        // The amount is fixed at 1, matching the single Price deducted on success.
        string url = Util.game + "/" + "characterBuy?characterId=" + data.Id+"&amount=1&storeId="+UserData.store.Id;//店员商人购买接口
        url = Uri.EscapeUriString(url);
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                // Gold is reduced locally by data.Price; of the response, only its code is
                // checked.
                UserData.user.Gold -= this.data.Price;
                //刷新主界面和商店界面
                MainPanel mainpanel=panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>();
                // The main panel is refreshed after the deduction so its display picks up the new
                // gold value.
                mainpanel.InitRefresh();
                CharacterShopPanel charactershoppanel=panelManager.GetPanelInfo(PanelType.CharacterShopPanel).container.GetComponent<CharacterShopPanel>();
                charactershoppanel.InitRefresh();
                // The entry leaves charactershopitems before its object is destroyed, so the shop
                // list keeps no reference to a destroyed entry.
                charactershoppanel.charactershopitems.Remove(this);
                GameUtil.SafeDestroy(this.gameObject);
            }
        }
    }
}
