/*
 * Lets the player place part of an inventory item on a trade table at a price within 50 of its
 * own. Awake finds the widgets and wires the buttons. InitPanel(UserItem) bounds the amount slider
 * by stock and the price slider by the item's price. Sale posts the choice to the onTradeTable
 * endpoint against the TradeTablePanel held by the panel manager. On a success code it updates
 * stock and table entries, adds a row button for a new entry, refreshes the table panel and closes
 * this one.
 */
using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 上架展示面板
/// </summary>
public class PutTradeTablePanel : MonoBehaviour
{
    /// <summary>
    /// Inventory entry chosen for the table. Sale reads its Id and Item and lowers its Amount after
    /// success.
    /// </summary>
    public UserItem data;

    public Text currentinventorytext;
    public Text pricerangetext;
    public Text amounttext;
    public Text pricetext;
    public Slider amountslider;
    public Slider priceslider;
    public Button backbtn;
    public Image iconimage;
    public Button putshelfbtn;
    public Button amountremovebtn;
    public Button amountaddbtn;
    public Button priceremovebtn;
    public Button priceaddbtn;
    public Button closebtn;

    private void Awake()
    {
        // Awake caches references and registers clicks once per instance. Item-specific setup
        // waits for InitPanel(UserItem).
        InitPanel();
    }

    /// <summary>
    /// 初始化区域
    /// </summary>
    public void InitPanel()
    {
        // Child paths all start at BG and must match the prefab's names.
        currentinventorytext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "CurrentInventory");
        pricerangetext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "PriceRange");
        amounttext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "AmountSlider", "Handle Slide Area", "Handle", "Text");
        pricetext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "PriceSlider", "Handle Slide Area", "Handle", "Text");
        amountslider = GameUtil.GetChildComponent<Slider>(gameObject, "BG", "AmountSlider");
        priceslider = GameUtil.GetChildComponent<Slider>(gameObject, "BG", "PriceSlider");
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        iconimage = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Image", "Icon");
        putshelfbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "PutShelfBtn");
        amountremovebtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "AmountRemoveBtn");
        amountaddbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "AmountAddBtn");
        priceremovebtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "PriceRemoveBtn");
        priceaddbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "PriceAddBtn");
        closebtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "CloseBtn");
        //收起按钮
        backbtn.onClick.AddListener(OnHidePanel);
        //上架按钮
        putshelfbtn.onClick.AddListener(OnSaleBtn);
        //关闭按钮
        closebtn.onClick.AddListener(OnHidePanel);
        //滑动条按钮
        amountremovebtn.onClick.AddListener(OnAmountRemoveBtn);
        amountaddbtn.onClick.AddListener(OnAmountAddBtn);
        priceremovebtn.onClick.AddListener(OnPriceRemoveBtn);
        priceaddbtn.onClick.AddListener(OnPriceAddBtn);
    }

    /// <summary>
    /// 初始化区域
    /// </summary>
    public void InitPanel(UserItem data)
    {
        this.data = data;
        GameUtil.SetBackground(data.Item.Img.ToString(), iconimage, AssetType.Image);
        currentinventorytext.text = "当前库存：" + data.Amount;
        // For Price 40 the label reads 40-90, matching the price slider range set below.
        pricerangetext.text = "价格区间：" + data.Price + "-" + (data.Price + 50);
        amountslider.minValue = 1;
        // A stock of 3 lets the slider pick 1, 2 or 3 units.
        amountslider.maxValue = data.Amount;
        priceslider.minValue = data.Price;
        priceslider.maxValue = (data.Price + 50);
        pricetext.text = data.Price.ToString();
        amountslider.onValueChanged.AddListener((float f) =>
        {
            amounttext.text = ((int)amountslider.value).ToString();
        });
        priceslider.onValueChanged.AddListener((float f) =>
        {
            // Casting to int drops any fraction, so the label matches the price that Sale will
            // send.
            pricetext.text = ((int)priceslider.value).ToString();
        });
    }

    public void OnSaleBtn()
    {
        StartCoroutine(Sale());
    }

    public void OnAmountRemoveBtn()
    {
        amountslider.value -= 1;
    }

    public void OnAmountAddBtn()
    {
        amountslider.value += 1;
    }

    public void OnPriceRemoveBtn()
    {
        // The slider clamps to its bounds, so stepping below the item's price has no effect.
        priceslider.value -= 1;
    }

    public void OnPriceAddBtn()
    {
        priceslider.value += 1;
    }

    public IEnumerator Sale()
    {
        // The table comes from the panel manager's TradeTablePanel entry. Its data.Id fills
        // tradeTableId, and its UserItems are edited below.
        TradeTablePanel panel = GameUtil.GetComponent<TradeTablePanel>(Hotfix.IO.panelManager.GetPanelInfo(PanelType.TradeTablePanel).container);
        // Amount and price are sent as truncated ints, together with the inventory entry id, table
        // id and store id.
        string url = Uri.EscapeUriString(Util.game + "/onTradeTable?userItemId=" + data.Id + "&tradeTableId=" + panel.data.Id + "&amount=" + (int)amountslider.value + "&price=" + (int)priceslider.value + "&storeId=" + UserData.store.Id);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
        // The coroutine pauses here until the request completes, and the using declaration
        // disposes the request when Sale returns.
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            // Only a code equal to StatusType.success changes local state. Any other code leaves
            // everything as it was and keeps the panel open.
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                data.Amount -= (int)amountslider.value;
                Debug.Log(data.Amount);
                Item item = data.Item;
                // Putting the whole stock on the table, for example 3 of 3, leaves 0 and removes
                // the entry from UserData.userItemDict by its Id.
                if (data.Amount == 0)
                {
                    UserData.userItemDict.Remove(data.Id);
                }
                bool bitem = false;
                if (panel.data.UserItems != null)
                {
                    // Existing entries for the same Item.Id absorb the amount and take the new
                    // price. For example, 4 at 50 plus 1 at 60 becomes 5 at 60.
                    foreach (var tableItem in panel.data.UserItems)
                    {
                        if (tableItem.Item.Id == data.Item.Id)
                        {
                            bitem = true;
                            tableItem.Amount += (int)amountslider.value;
                            tableItem.Price = (int)priceslider.value;
                        }
                    }
                }
                if (!bitem)
                {
                    // An empty info keeps the inventory entry's id for the table entry. A
                    // non-empty info must be an integer id, or int.Parse throws.
                    if (string.IsNullOrEmpty(result.info.ToString()))
                    {
                        UserItem useritem = new UserItem(data.Id, new Item(item.Id, item.Name, item.BigType, item.MainType, item.Price, item.Img, item.Des), (int)amountslider.value, (int)priceslider.value);
                        // The new row button is created under the table panel's Content1 and
                        // initialised with the new entry.
                        TradeTableItemBtn btn = GameUtil.AddComponent<TradeTableItemBtn>(Model.IO.assetManager.LoadGameObject("TradeTableItemBtn", false, panel.Content1.transform, true, AssetType.Prefab, AssetType.SubAB));
                        btn.InitBtn(useritem, 1);
                        // The array is rebuilt with one more element, and a null array starts as
                        // an empty list.
                        var list = panel.data.UserItems != null ? panel.data.UserItems.ToList() : new List<UserItem>();
                        list.Add(useritem);
                        panel.data.UserItems = list.ToArray();
                    }
                    else
                    {
                        UserItem useritem = new UserItem(int.Parse(result.info.ToString()), new Item(item.Id, item.Name, item.BigType, item.MainType, item.Price, item.Img, item.Des), (int)amountslider.value, (int)priceslider.value);
                        TradeTableItemBtn btn = GameUtil.AddComponent<TradeTableItemBtn>(Model.IO.assetManager.LoadGameObject("TradeTableItemBtn", false, panel.Content1.transform, true, AssetType.Prefab, AssetType.SubAB));
                        btn.InitBtn(useritem, 1);
                        List<UserItem> list;
                        if (panel.data.UserItems != null)
                        {
                            list = panel.data.UserItems.ToList();
                        }
                        else
                        {
                            list = new List<UserItem>();
                        }
                        list.Add(useritem);
                        panel.data.UserItems = list.ToArray();
                    }
                }
                
                // The table panel is refreshed only after its UserItems array is updated, and then
                // this panel is cleared.
                panel.InitRefresh();
                OnHidePanel();
            }
            else
            {

            }
        }
    }

    public void OnHidePanel()
    {
        // Clears the PutTradeTablePanel entry from the panel manager.
        Hotfix.IO.panelManager.ClearPanel(PanelType.PutTradeTablePanel);
    }
}
