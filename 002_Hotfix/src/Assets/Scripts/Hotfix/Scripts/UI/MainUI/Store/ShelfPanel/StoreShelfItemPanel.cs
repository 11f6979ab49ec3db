/*
 * Lists the goods in one container of another store and lets the player buy all of them at once.
 * InitPanel stops camera movement and spawns a StoreShelfItemBtn for each UserItem, collecting
 * each button's DeliveryItem. Start opens the character bag panel alongside this panel. The buy
 * button sends the whole list to userBuy with both store ids. On success it deducts the total
 * price from gold, refreshes MainPanel and closes both panels, which turns camera movement back
 * on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Model;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Networking;
using IO = Hotfix.IO;
using GameUtil = Hotfix.GameUtil;

public class StoreShelfItemPanel : MonoBehaviour
{
    /// <summary>
    /// 购物列表
    /// </summary>
    public List<DeliveryItem> deliveryItemList;
    /// <summary>
    /// 目标店铺数据
    /// </summary>
    public Store storeData;
    /// <summary>
    /// 目标容器数据
    /// </summary>
    public Container data;
    /// <summary>
    /// 购物项的存放节点
    /// </summary>
    public GameObject Content;
    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button backBtn;
    /// <summary>
    /// 购买按钮
    /// </summary>
    public Button buyBtn;

    private void Awake()
    {
        // The list is created in Awake so that InitPanel can append to it.
        deliveryItemList = new List<DeliveryItem>();
        Content = GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View", "Viewport", "Content");
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        buyBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BuyBtn");
        backBtn.onClick.AddListener(OnHidePanel);
        buyBtn.onClick.AddListener(OnBuyBtn);
        
    }
    private void Start()
    {
        // StoreShelfItemBtn purchases read the bag panel's current button, so the bag panel is
        // opened together with this one.
        var bagPanel = IO.panelManager.OpenPanel(PanelType.StoreCharacterBagPanel).container.GetComponent<StoreCharacterBagPanel>();
        bagPanel.InitPanel(false);
    }

    public void InitPanel(Store storeData, Container data)
    {
        // Camera panning stays off until OnHidePanel turns it back on.
        Camera.main.gameObject.GetComponent<CameraMove>().isMove = false;
        this.storeData = storeData;
        this.data = data;

        foreach (UserItem i in data.UserItems)
        {
            var btn = Model.IO.assetManager.LoadGameObject("StoreShelfItemBtn",false,Content.transform,true,AssetType.Prefab,AssetType.GameObject).AddComponent<StoreShelfItemBtn>();
            btn.InitBtn(i);
            // The list holds one entry per container item, in the same order as the buttons.
            deliveryItemList.Add(btn.deliveryItem);
        }
    }

    public void OnBuyBtn()
    {
        StartCoroutine(UserBuy());
    }

    public IEnumerator UserBuy()
    {
		Debug.Log(JsonConvert.SerializeObject(deliveryItemList));
        // The URL is not escaped as a whole; only the delivery JSON is data-escaped.
        var url = Util.game + "/userBuy" + "?" +
          "storeId=" + storeData.Id + "&" +
          "storeId2=" + UserData.store.Id + "&" +
          "deliveryItems=" + Uri.EscapeDataString(JsonConvert.SerializeObject(deliveryItemList));

        UnityWebRequest webrequest = UnityWebRequest.Get(url);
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
                // Gold falls by the sum of price times amount over every container item; for
                // example, 2×10 plus 4×5 takes 40.
                foreach (UserItem i in data.UserItems) UserData.user.Gold -= i.Price * i.Amount;
                IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();
                OnHidePanel();
            }

        }
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void OnHidePanel()
    {
        // The bag panel is cleared too, because Start opened it together with this panel.
        Camera.main.gameObject.GetComponent<CameraMove>().isMove = true;
        IO.panelManager.ClearPanel(PanelType.StoreShelfItemPanel);
        IO.panelManager.ClearPanel(PanelType.StoreCharacterBagPanel);

    }
}
