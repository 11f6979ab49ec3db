/*
 * Drives the shop screen, which has two tabs: Panel1 lists goods fetched from the game server for
 * purchase, and Panel2 lists the user's own stock from UserData.userItemDict. Awake runs
 * InitPanel, which looks up the UI, wires the buttons and builds six category buttons for each
 * tab. ShopTypeBtn clicks call RefreshItem and TypeBtn clicks call RefreshStorageItem. Network
 * work runs in coroutines: GetShopItem fills the goods list and may replace UserData.storerules,
 * RefreshShop resets purchase limits and then refetches, and Buy sends deliveryList and, on
 * success, deducts gold and limits locally. UserData is the shared state read and written
 * throughout.
 */
using DG.Tweening;
using Hotfix;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour
{
    /// <summary>
    /// Pending purchase lines sent by Buy; they are cleared only after the server reports success,
    /// so a failed purchase keeps them for another try.
    /// </summary>
    public List<DeliveryItem> deliveryList;
    /// <summary>
    /// Purchase-tab category buttons; ShopTypeBtn.OnShopTypeBtn walks this list to reset every icon
    /// before highlighting its own.
    /// </summary>
    public List<ShopTypeBtn> shoptypes;
    /// <summary>
    /// Goods buttons currently shown under ItemContent; RefreshItem destroys exactly these before
    /// loading another category.
    /// </summary>
    public List<ShopItemBtn> shopitems;
    /// <summary>
    /// Collection-tab category buttons, walked by TypeBtn.OnTypeBtn in the same way.
    /// </summary>
    public List<TypeBtn> types;
    /// <summary>
    /// Handle of the running GetShopItem, kept so RefreshItem can stop a pending request before
    /// starting a new one.
    /// </summary>
    public Coroutine shopitemcoroutine;

    public MainPanel mainpanel;
    public Button purchasebtn;
    public Button goodsbtn;
    public Button backbtn;
    public Text timertext;
    public Text goldtext;
    public Text informationtext;
    public Button refreshstorerulesbtn;
    public Button deliveryhistorybtn;
    public Button buyBtn;
    public Text gold1text;
    public Text information1text;
    public GameObject Panel1, Panel2;
    public GameObject TypeContent;
    public GameObject ItemContent;
    public GameObject Type1Content;
    public GameObject Item1Content;

    void Awake()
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
    //初始化面板
    public void InitPanel()
    {
        deliveryList = new List<DeliveryItem>();
        shoptypes = new List<ShopTypeBtn>();
        shopitems = new List<ShopItemBtn>();
        types = new List<TypeBtn>();
        // The main panel must already be registered with the panel manager; Buy later reads its
        // buildingId.
        mainpanel = GameUtil.GetComponent<MainPanel>(IO.panelManager.GetPanelInfo(PanelType.MainPanel).container);
        purchasebtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "PurchaseBtn");
        goodsbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "GoodsBtn");
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        timertext = GameUtil.GetChildComponent<Text>(gameObject, "Panel1", "Timer");
        goldtext = GameUtil.GetChildComponent<Text>(gameObject, "Panel1", "Gold");
        informationtext = GameUtil.GetChildComponent<Text>(gameObject, "Panel1", "Information");
        refreshstorerulesbtn = GameUtil.GetChildComponent<Button>(gameObject, "Panel1", "RefreshCharacterShopBtn");
        buyBtn = GameUtil.GetChildComponent<Button>(gameObject, "Panel1","BuyBtn");
        gold1text = GameUtil.GetChildComponent<Text>(gameObject, "Panel2", "Gold");
        information1text = GameUtil.GetChildComponent<Text>(gameObject, "Panel2", "Information");
        Panel1 = GameUtil.GetChildGameObject(gameObject, "Panel1");
        Panel2 = GameUtil.GetChildGameObject(gameObject, "Panel2");
        TypeContent = GameUtil.GetChildGameObject(gameObject, "Panel1", "ScrollView1", "Viewport", "Content");
        ItemContent = GameUtil.GetChildGameObject(gameObject, "Panel1", "ScrollView2", "Viewport", "Content");
        Type1Content = GameUtil.GetChildGameObject(gameObject, "Panel2", "ScrollView1", "Viewport", "Content");
        Item1Content = GameUtil.GetChildGameObject(gameObject, "Panel2", "ScrollView2", "Viewport", "Content");
        // Panel1, the purchase tab, is the starting tab.
        Panel2.SetActive(false);
        purchasebtn.onClick.AddListener(OnShowPanel1);
        goodsbtn.onClick.AddListener(OnShowPanel2);
        backbtn.onClick.AddListener(OnHidePanel);
        refreshstorerulesbtn.onClick.AddListener(OnRefreshShop);
        buyBtn.onClick.AddListener(OnBuyBtn);
        gold1text.text = "现金：<color=#0A850D>" + UserData.user.Gold + "</color>";
        // InitRefresh writes goldtext and informationtext, so it must run after those are looked
        // up above.
        InitRefresh();
        // Builds one ShopTypeBtn and one TypeBtn per category from the first six entries of
        // UserData.shoptypes, in its enumeration order; with fewer than six entries the list
        // indexer throws.
        for (int i=0;i<6;i++)
        {
            ShopTypeBtn shoptypebtn = GameUtil.AddComponent<ShopTypeBtn>(Model.IO.assetManager.LoadGameObject("ShopTypeBtn", true, TypeContent.transform, true
                , AssetType.Sprite, AssetType.Prefab));
            shoptypebtn.InitBtn(UserData.shoptypes.Values.ToList()[i]);
            shoptypes.Add(shoptypebtn);
            TypeBtn typebtn = GameUtil.AddComponent<TypeBtn>(Model.IO.assetManager.LoadGameObject("TypeBtn", true, Type1Content.transform, true
                , AssetType.Sprite, AssetType.Prefab));
            typebtn.InitBtn(UserData.shoptypes.Values.ToList()[i]);
            types.Add(typebtn);
        }
        // Initial goods request with itemType 0; the handle is stored so a later RefreshItem can
        // stop it.
        shopitemcoroutine = StartCoroutine(GetShopItem(0));
        // Fills the collection tab with every owned item, unfiltered.
        foreach(UserItem item in UserData.userItemDict.Values)
        {
            ItemBtn itembtn = GameUtil.AddComponent<ItemBtn>(Model.IO.assetManager.LoadGameObject("ItemBtn", true,Item1Content.transform, true
                , AssetType.Sprite, AssetType.Prefab));
            itembtn.InitBtn(item);
        }
    }
    //初始化刷新面板信息
    public void InitRefresh()
    {
        // Total stock is the sum of Amount over all owned items; for example, amounts 3 and 5 show
        // "总库存 8 / " followed by MaxRepertory.
        int residue = 0;
        foreach (var item in UserData.userItemDict)
        {
            residue += item.Value.Amount;
        }
        goldtext.text = "现金：<color=#0A850D>" + UserData.user.Gold + "</color>";
        informationtext.text = "总库存 " + residue + " / " + UserData.store.MaxRepertory;
    }
    //刷新物品
    public void RefreshItem(int type)
    {
        // Destroy takes effect at the end of the frame, but the list is cleared now, so the next
        // request's buttons are the only ones tracked.
        foreach (ShopItemBtn go in shopitems)
        {
            Destroy(go.gameObject);
        }
        shopitems.Clear();
        // Stopping the previous request keeps a slow earlier response from adding its goods after
        // the new category's goods.
        if (shopitemcoroutine != null) StopCoroutine(shopitemcoroutine);
        shopitemcoroutine = StartCoroutine(GetShopItem(type));
    }
    //刷新采购物品
    public void RefreshStorageItem(int type)
    {
        // Clears by walking the container's children rather than a list, since collection buttons
        // are not tracked anywhere.
        foreach (Transform go in Item1Content.transform)
        {
            Destroy(go.gameObject);
        }
        foreach (var item in UserData.userItemDict.Values)
        {
            // Keeps only items whose BigType equals the category index passed by TypeBtn; if
            // nothing matches, the tab is left empty.
            if (item.Item.BigType == type)
            {
                ItemBtn itembtn = Model.IO.assetManager.LoadGameObject("ItemBtn", true, Item1Content.transform, true
                , AssetType.Sprite, AssetType.Prefab).AddComponent<ItemBtn>();
                itembtn.InitBtn(item);
            }
        }
    }


    //刷新商店事件
    public void OnRefreshShop()
    {
        StartCoroutine(RefreshShop());
    }
    //购买事件
    public void OnBuyBtn()
    {
        StartCoroutine(Buy());
    }
    //显示进货面板
    public void OnShowPanel1()
    {
        Panel1.SetActive(true);
        Panel2.SetActive(false);
        GameUtil.SetBackground("选中@2x", purchasebtn.image, AssetType.Atlas);
        GameUtil.SetBackground("未选中@2x", goodsbtn.image, AssetType.Atlas);
    }
    //显示藏品面板
    public void OnShowPanel2()
    {
        // Each time the tab opens, refreshes the cash label and rebuilds the full unfiltered item
        // list, so gold or stock changes made since are shown.
        Panel1.SetActive(false);
        Panel2.SetActive(true);
        GameUtil.SetBackground("未选中@2x", purchasebtn.image, AssetType.Atlas);
        GameUtil.SetBackground("选中@2x", goodsbtn.image, AssetType.Atlas);
        gold1text.text = "现金：<color=#0A850D>" + UserData.user.Gold + "</color>";
        foreach (Transform go in Item1Content.transform)
        {
            Destroy(go.gameObject);
        }
        foreach (var item in UserData.userItemDict.Values)
        {
            ItemBtn itembtn = Model.IO.assetManager.LoadGameObject("ItemBtn", true, Item1Content.transform, true
                , AssetType.Sprite, AssetType.Prefab).AddComponent<ItemBtn>();
            itembtn.InitBtn(item);
        }
    }
    //显示面板3
    public void OnShowPanel3()
    {
    }

    //获取物品
    public IEnumerator GetShopItem(int type)
    {
        // EscapeUriString escapes the whole URL while leaving its ?, & and = separators intact.
        string url = System.Uri.EscapeUriString(Model.Util.game + "/shop?itemType=" + type + "&storeId=" + UserData.store.Id);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonResult = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            // A non-success code is ignored without a log, leaving the goods list empty.
            if (jsonResult.code == (int)StatusType.success)
            {
                ShopResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<ShopResult>(jsonResult.info.ToString());
                // Store rules arrive as a nested JSON value and replace the whole
                // UserData.storerules map, which Buy and RefreshShop then update in place.
                if (result.StoreRules != null)
                    UserData.storerules = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, StoreRule>>(result.StoreRules.ToString());
                if (result.ShopItems != null)
                {
                    Item[] items = Newtonsoft.Json.JsonConvert.DeserializeObject<Item[]>(result.ShopItems.ToString());

                    foreach (var item in items)
                    {
                        ShopItemBtn shopitembtn = Model.IO.assetManager.LoadGameObject("ShopItemBtn", true, ItemContent.transform, true
                            , AssetType.Sprite, AssetType.Prefab).AddComponent<ShopItemBtn>();
                        shopitembtn.InitBtn(item);
                        // Tracked so the next RefreshItem can destroy it.
                        shopitems.Add(shopitembtn);
                    }
                }
            }
        }
    }

    //进货的时候刷新
    public IEnumerator RefreshShop()
    {
        string url = System.Uri.EscapeUriString(Model.Util.game + "/refreshShop?storeId=" + UserData.store.Id);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonResult = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (jsonResult.code == (int)StatusType.success)
            {
                // Records the refresh locally as the device's current time in its default string
                // format.
                UserData.store.LastRefreshRulesTime = DateTime.Now.ToString();
                foreach(var item in UserData.storerules)
                {
                    // Every rule's remaining purchase allowance is set to 500 locally, without
                    // reading a value back from the server.
                    item.Value.ResidueBuy = 500;
                }
                // Reloads goods with itemType -1 through RefreshItem, which clears the current
                // list and stops any pending request first.
                RefreshItem(-1);
            }
        }
    }
    //购买物品
    public IEnumerator Buy()
    {
        // The cart is serialised as a JSON array; an empty cart sends [].
        string deliveryItems = Newtonsoft.Json.JsonConvert.SerializeObject(deliveryList.ToArray());
        // EscapeDataString is used for this value because the JSON contains characters such as &
        // and = that would otherwise split the query string.
        string url = Model.Util.game + "/buy?deliveryItems=" + System.Uri.EscapeDataString(deliveryItems) + "&storeId="
            + UserData.store.Id
            + "&shopBuildingId=" + mainpanel.buildingId;

        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonResult = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (jsonResult.code == (int)StatusType.success)
            {
                // Local bookkeeping after success: each line costs Price × Amount, so price 20
                // with amount 3 takes 60 gold and lowers that rule's ResidueBuy by 3. item.Id must
                // be a key in storerules or the indexer throws. The gold labels are not redrawn
                // here.
                foreach(var item in deliveryList)
                {
                    UserData.user.Gold -= item.Item.Price * item.Amount;
                    UserData.storerules[item.Id].ResidueBuy -= item.Amount;
                }
                deliveryList.Clear();
            }
        }
    }

    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.ShopPanel);
    }
}
