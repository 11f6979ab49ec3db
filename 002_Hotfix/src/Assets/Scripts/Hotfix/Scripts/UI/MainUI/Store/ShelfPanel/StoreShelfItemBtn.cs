/*
 * Represents one goods item on another store's shelf that can be bought on its own. InitBtn copies
 * a UserItem into the display texts and into a DeliveryItem for the same item and amount. The add
 * button sends a single-item purchase to userBuy. It takes the store from the open
 * StoreShelfItemPanel and the receiver from the bag panel's current title button, so both panels
 * must be open. On success it updates the bag rows, can update the player's own item dictionary,
 * deducts gold and refreshes MainPanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Model;
using UnityEngine.Networking;
using Newtonsoft.Json;
using IO = Hotfix.IO;
using GameUtil = Hotfix.GameUtil;

public class StoreShelfItemBtn : MonoBehaviour
{
    /// <summary>
    /// 要购买的商品
    /// </summary>
    public DeliveryItem deliveryItem;
    /// <summary>
    /// 该按钮数据
    /// </summary>
    public UserItem data;
    /// <summary>
    /// 商品头像
    /// </summary>
    public Image iconImage;
    /// <summary>
    /// 商品名称文本
    /// </summary>
    public Text nameText;
    /// <summary>
    /// 商品信息文本
    /// </summary>
    public Text infoText;
    /// <summary>
    /// 购买按钮
    /// </summary>
    public Button addBtn;

    private void Awake()
    {
        iconImage = GameUtil.GetChildComponent<Image>(gameObject, "Icon");
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "Name");
        infoText = GameUtil.GetChildComponent<Text>(gameObject, "Info");
        addBtn = GameUtil.GetChildComponent<Button>(gameObject, "AddBtn");
        addBtn.onClick.AddListener(OnAddBtn);
    }

    /// <summary>
    /// 初始化按钮
    /// </summary>
    /// <param name="data"></param>
    public void InitBtn(UserItem data)
    {
        this.data = data;
        // StoreShelfItemPanel collects this deliveryItem for its buy-all request right after
        // InitBtn, so it has to be built here.
        this.deliveryItem = new DeliveryItem(data.Item,data.Amount);
        nameText.text = data.Item.Name;
        // The purchasable quantity is shown as unlimited for every item.
        infoText.text = "单价: " + data.Item.Price + "\n" + "可够数量: " + "无限";
        GameUtil.SetBackground(data.Item.Img.ToString(), iconImage, AssetType.Texture, AssetType.Sprite);
    }

    /// <summary>
    /// 添加按钮
    /// </summary>
    public void OnAddBtn()
    {
        StartCoroutine(UserBuy());
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <returns></returns>
    public IEnumerator UserBuy()
    {
		var panel = IO.panelManager.GetPanelInfo(PanelType.StoreShelfItemPanel).container.GetComponent<StoreShelfItemPanel>();
        var bagPanel = IO.panelManager.GetPanelInfo(PanelType.StoreCharacterBagPanel).container.GetComponent<StoreCharacterBagPanel>();
        // Only the delivery JSON is escaped, with EscapeDataString; the ids are appended raw, and
        // tarType is a bool, so it is sent as True or False.
        var url = Util.game + "/userBuy" + "?" +
            "storeId=" + panel.storeData.Id + "&" +
            "tarId=" + bagPanel.curBtn.data.Id + "&" +
            "tarType=" + bagPanel.curBtn.data.Type +"&" +
            "deliveryItems=" + Uri.EscapeDataString(JsonConvert.SerializeObject(new List<DeliveryItem>
            {
                deliveryItem
            }));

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
				var isRefresh = false;
				// Every bag row whose item Id matches gains data.Amount and redraws its amount
				// text.
				foreach(StoreCharacterBagItemBtn item in bagPanel.storeCharacterBagItemBtnList)
				{
					if(item.data.Item.Id == data.Item.Id)
					{
						item.data.Amount += data.Amount;
						item.Refresh();
						isRefresh = true;
					}
				}
				if(!isRefresh)
				{
					var itemData = data.Item;
					// A new bag entry takes its UserItem id from result.info and a newly
					// constructed Item, so it does not reuse the shelf's Item object.
					var useritem = new UserItem(int.Parse(result.info.ToString()), new Item(itemData.Id, itemData.Name, itemData.BigType, itemData.MainType, itemData.Price, itemData.Img, itemData.Des), data.Amount, data.Price);
					var bagItemBtn = Model.IO.assetManager.LoadGameObject("StoreCharacterBagItemBtn",false,bagPanel.Content2.transform,true,AssetType.Prefab,AssetType.GameObject).AddComponent<StoreCharacterBagItemBtn>();
					bagItemBtn.InitBtn(useritem, false);
					bagPanel.storeCharacterBagItemBtnList.Add(bagItemBtn);
					// UserItems is an array, so it is copied to a list, extended and written back;
					// this keeps the title button's data in step with the new row.
					List<UserItem> userItemList = new List<UserItem>(bagPanel.curBtn.data.UserItems);
					userItemList.Add(useritem);
					bagPanel.curBtn.data.UserItems = userItemList.ToArray();
				}
				// Only when the target is a store (Type true) and is the player's own store does
				// the local dictionary change: an existing id gains the amount, and a new id is
				// added.
				if(bagPanel.curBtn.data.Type && bagPanel.curBtn.data.Id == UserData.store.Id)
				{
					var id = int.Parse(result.info.ToString());
					if(UserData.userItemDict.ContainsKey(id)) UserData.userItemDict[id].Amount += data.Amount;
					else UserData.userItemDict.Add(id, new UserItem(id, data.Item, data.Amount, data.Price));
				}
				// Gold drops by unit price times amount; for example, price 5 and amount 3 takes
				// 15.
				UserData.user.Gold -= data.Price * data.Amount;
				IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();
				
				
                
            }

        }
    }
}
