/*
 * Drives the shop screen, which has two views under one root: a purchase view (Panel1) that lists
 * shop goods fetched from the game server by category, and a goods view (Panel2) that lists the
 * player's own items, filtered by category. Awake builds everything through InitPanel, which
 * creates one ShopTypeBtn and one TypeBtn per category. Those buttons find this component through
 * panelManager and call RefreshItem or RefreshStorageItem when clicked. The server calls run as
 * coroutines against Util.game and share state through UserData: GetShopItem may replace
 * UserData.storerules, RefreshShop resets their ResidueBuy counts, and Buy sends deliveryList and
 * then deducts gold and ResidueBuy locally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Model;
using Hotfix;
using IO = Hotfix.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json;

// 文件功能：商铺屏幕

namespace Unity.Hotfix
{
    public class ShopPanel : MonoBehaviour
    {
        /// <summary>
        /// 类目数据集
		/// </summary>
        public List<DeliveryItem> deliveryList;
		/// <summary>
        /// 左侧栏按钮集
		/// </summary>
        public List<ShopTypeBtn> shoptypes;
		/// <summary>
        /// 商品数据集
		/// </summary>
        public List<ShopItemBtn> shopitems;
		/// <summary>
        /// 商品类目集
		/// </summary>
        public List<TypeBtn> types;
		/// <summary>
        /// 正在获取商品的协程
		/// </summary>
        public Coroutine shopitemcoroutine;
		/// <summary>
		/// 主界面脚本
		/// </summary>
		public MainPanel mainpanel;
		/// <summary>
		/// 购进屏幕按钮
		/// </summary>
        public Button purchasebtn;
		/// <summary>
		/// 货物屏幕按钮
		/// </summary>
        public Button goodsbtn;
		/// <summary>
		/// 回退按钮
		/// </summary>
        public Button backbtn;
		/// <summary>
		/// 倒计时文本
		/// </summary>
        public Text timertext;
		/// <summary>
		/// 钱数文本
		/// </summary>
        public Text goldtext;
		/// <summary>
		/// 信息文本
		/// </summary>
        public Text informationtext;
		/// <summary>
		/// 刷新商品按钮
		/// </summary>
        public Button refreshstorerulesbtn;
		/// <summary>
		/// 配送记录按钮
		/// </summary>
        public Button deliveryhistorybtn;
		/// <summary>
		/// 支付按钮
		/// </summary>
        public Button buyBtn;
		/// <summary>
		/// 钱数文本
		/// </summary>
        public Text gold1text;
		/// <summary>
		/// 信息文本
		/// </summary>
        public Text information1text;
		/// <summary>
		/// 购进界面
		/// </summary>
        public GameObject Panel1;
		/// <summary>
		/// 货物界面
		/// </summary>
        public GameObject Panel2;
		/// <summary>
		/// 购进界面类别滚动框
		/// </summary>
        public GameObject TypeContent;
		/// <summary>
		/// 购进界面商品滚动框
		/// </summary>
        public GameObject ItemContent;
		/// <summary>
		/// 货物界面类别滚动框
		/// </summary>
        public GameObject Type1Content;
		/// <summary>
		/// 货物界面商品滚动框
		/// </summary>
        public GameObject Item1Content;
		/// <summary>
		/// 在面板被指定时
		/// 初始化面板
		/// </summary>
        private void Awake()
        {
            // Unity calls Awake as soon as the component is added to an active object, so the
            // child lookups and the first goods request happen here rather than in Start.
            InitPanel();
        }
		/// <summary>
		/// Start is called before the first frame update
		/// </summary>
        private void Start()
        {
            
        }
		/// <summary>
		/// Update is called once per frame
		/// </summary>
        private void Update()
        {
            
        }
		/// <summary>
		/// 初始化面板
		/// </summary>
        public void InitPanel()
        {
            // The lists must exist before GetShopItem is started at the end of this method,
            // because it appends to shopitems when the response arrives.
            deliveryList = new List<DeliveryItem>();
            shoptypes = new List<ShopTypeBtn>();
            shopitems = new List<ShopItemBtn>();
            types = new List<TypeBtn>();
            // Cached so that Buy can send mainpanel.buildingId; this relies on the MainPanel being
            // known to panelManager when the shop opens.
            mainpanel = GameUtil.GetComponent<MainPanel>(IO.panelManager.GetPanelInfo(PanelType.MainPanel).container);
            // Each lookup names a path of child objects, so the prefab hierarchy must keep these
            // names under BG, Panel1 and Panel2.
            purchasebtn = gameObject.GetChildComponent<Button>("BG", "PurchaseBtn");
            goodsbtn = gameObject.GetChildComponent<Button>("BG", "GoodsBtn");
            backbtn = gameObject.GetChildComponent<Button>("BG", "BackBtn");
            timertext = gameObject.GetChildComponent<Text>("Panel1", "Timer");
            goldtext = gameObject.GetChildComponent<Text>("Panel1", "Gold");
            informationtext = gameObject.GetChildComponent<Text>("Panel1", "Information");
            refreshstorerulesbtn = gameObject.GetChildComponent<Button>("Panel1", "RefreshCharacterShopBtn");
            buyBtn = gameObject.GetChildComponent<Button>("Panel1", "BuyBtn");
            gold1text = gameObject.GetChildComponent<Text>("Panel2", "Gold");
            information1text = gameObject.GetChildComponent<Text>("Panel2", "Information");
            Panel1 = gameObject.GetChildGameObject("Panel1");
            Panel2 = gameObject.GetChildGameObject("Panel2");
            TypeContent = gameObject.GetChildGameObject("Panel1", "ScrollView1", "Viewport", "Content");
            ItemContent = gameObject.GetChildGameObject("Panel1", "ScrollView2", "Viewport", "Content");
            Type1Content = gameObject.GetChildGameObject("Panel2", "ScrollView1", "Viewport", "Content");
            Item1Content = gameObject.GetChildGameObject("Panel2", "ScrollView2", "Viewport", "Content");
            // Hiding Panel2 here makes the purchase view the one shown when the panel opens.
            Panel2.SetActive(false);
            // AddListener adds to any existing listeners, so running InitPanel a second time would
            // make each button fire its handler twice.
            purchasebtn.onClick.AddListener(OnShowPanel1);
            goodsbtn.onClick.AddListener(OnShowPanel2);
            backbtn.onClick.AddListener(OnHidePanel);
            refreshstorerulesbtn.onClick.AddListener(OnRefreshShop);
            buyBtn.onClick.AddListener(OnBuyBtn);
            gold1text.text = "现金：<color=#0A850D>" + UserData.user.Gold + "</color>";

            InitRefresh();
            // Builds one category button per view: a ShopTypeBtn under TypeContent and a TypeBtn
            // under Type1Content, both given the i-th value of UserData.shoptypes in enumeration
            // order. The count is fixed at 6, so UserData.shoptypes must hold at least six entries
            // or ToList()[i] throws ArgumentOutOfRangeException.
            for (int i = 0; i < 6; i++)
            {
                // ShopTypeBtn's own Awake caches its Image and Button once the component is on the
                // loaded object, and InitBtn(type) relies on those references.
                ShopTypeBtn btn = GameUtil.AddComponent<ShopTypeBtn>(Model.IO.assetManager.LoadGameObject("ShopTypeBtn", true, TypeContent.transform, true, AssetType.Prefab, AssetType.UI));
                btn.InitBtn(UserData.shoptypes.Values.ToList()[i]);
                shoptypes.Add(btn);

                // TypeBtn has an empty Awake, so its InitBtn(type) does its own Button lookup and
                // hooks up its own listener.
                TypeBtn typeBtn = GameUtil.AddComponent<TypeBtn>(Model.IO.assetManager.LoadGameObject("TypeBtn", true, Type1Content.transform, true, AssetType.Prefab, AssetType.UI));
                typeBtn.InitBtn(UserData.shoptypes.Values.ToList()[i]);
                types.Add(typeBtn);
            }
            // The handle is kept so that RefreshItem can stop this first request if a category is
            // picked before the response arrives.
            shopitemcoroutine = StartCoroutine(GetShopItem(0));

            #region 获取玩家百宝箱物品
            // The goods view starts with every owned item, unfiltered. These ItemBtn objects are
            // not kept in a list, so later refreshes remove them by walking Item1Content's
            // children.
            foreach (UserItem item in UserData.userItemDict.Values)
            {
                ItemBtn btn = GameUtil.AddComponent<ItemBtn>(Model.IO.assetManager.LoadGameObject("ItemBtn", true, Item1Content.transform, true, AssetType.Prefab, AssetType.UI));
                btn.InitBtn(item);
            }
            #endregion
        }
		/// <summary>
        /// 初始化刷新面板
		/// </summary>
        public void InitRefresh()
        {
            // Sums Amount over every owned item for the stock line. For example, amounts 3 and 5
            // against a MaxRepertory of 100 show "总库存 8 / 100". An empty dictionary shows 0.
            int totalamount = 0;
            foreach (KeyValuePair<int, UserItem> keyValue in UserData.userItemDict)
            {
                totalamount += keyValue.Value.Amount;
            }
            // The gold value sits inside a rich-text color tag, so the Text needs rich text
            // enabled to show it colored instead of showing the raw tags.
            goldtext.text = "现金：<color=#0A850D>" + UserData.user.Gold + "</color>";
            informationtext.text = "总库存 " + totalamount + "" + " / " + UserData.store.MaxRepertory + "";
        }
		/// <summary>
        /// 刷新商品
		/// </summary>
        public void RefreshItem(int type)
        {
            // Destroys the current goods buttons and empties the list before fetching, so the next
            // response fills an empty ItemContent.
            for (int i = 0; i < shopitems.Count; i++)
            {
                Destroy(shopitems[i].gameObject);
            }
            shopitems.Clear();
            // Stopping the earlier request keeps a slower response for a previous category from
            // appending its buttons after this clear, which would mix two categories in the list.
            if (shopitemcoroutine != null) StopCoroutine(shopitemcoroutine);
            // type goes straight into the itemType query: ShopTypeBtn sends its Index, and
            // RefreshShop sends -1.
            shopitemcoroutine = StartCoroutine(GetShopItem(type));
        }
		/// <summary>
        /// 刷新储物物品
		/// </summary>
        public void RefreshStorageItem(int type)
        {
            // Destroying children inside this loop is allowed because Unity removes them at the
            // end of the frame. The new buttons are added alongside, and the old ones vanish then.
            foreach (Transform trans in Item1Content.transform)
            {
                Destroy(trans.gameObject);
            }
            foreach (UserItem item in UserData.userItemDict.Values)
            {
                // Keeps only items whose MainType maps through GetParentType to the clicked
                // category. With type 3, an item whose parent type is 3 is shown and every other
                // item is skipped.
                if (item.Item.MainType.GetParentType() == type)
                {
                    ItemBtn btn = Model.IO.assetManager.LoadGameObject("ItemBtn", true, Item1Content.transform, true, AssetType.Prefab, AssetType.UI).AddComponent<ItemBtn>();
                    btn.InitBtn(item);
                }
            }
        }
		/// <summary>
		/// 刷新商铺
		/// </summary>
		public void OnRefreshShop()
        {
            // The coroutine runs on this MonoBehaviour, so Unity stops it if this GameObject is
            // disabled or destroyed before the response arrives.
            StartCoroutine(RefreshShop());
        }
		/// <summary>
		/// 付款
		/// </summary>
		public void OnBuyBtn()
        {
            // StartCoroutine runs Buy up to its first yield right away, so deliveryList is
            // serialized at the moment of the click.
            StartCoroutine(Buy());
        }
        /// <summary>
		/// 显示购进界面
        /// </summary>
        public void OnShowPanel1()
        {
            Panel1.SetActive(true);
            Panel2.SetActive(false);
            // Swaps the tab sprites so the purchase tab shows 选中@2x and the goods tab shows
            // 未选中@2x; OnShowPanel2 does the reverse.
            GameUtil.SetBackground("选中@2x", purchasebtn.image, AssetType.Sprite);
            GameUtil.SetBackground("未选中@2x", goodsbtn.image, AssetType.Sprite);
        }
        /// <summary>
		/// 显示货物界面
        /// </summary>
        public void OnShowPanel2()
        {
            Panel1.SetActive(false);
            Panel2.SetActive(true);
            GameUtil.SetBackground("未选中@2x", purchasebtn.image, AssetType.Sprite);
            GameUtil.SetBackground("选中@2x", goodsbtn.image, AssetType.Sprite);
            // Gold is read again here because Buy changes UserData.user.Gold while this view may
            // be hidden.
            gold1text.text = "现金：<color=#0A850D>" + UserData.user.Gold + "</color>";
            // Rebuilds the list from every owned item, which also drops any category filter set by
            // RefreshStorageItem.
            foreach (Transform trans in Item1Content.transform)
            {
                Destroy(trans.gameObject);
            }
            foreach (UserItem item in UserData.userItemDict.Values)
            {
                ItemBtn btn = Model.IO.assetManager.LoadGameObject("ItemBtn", true, Item1Content.transform, true, AssetType.Prefab, AssetType.UI).AddComponent<ItemBtn>();
                btn.InitBtn(item);
            }
        }
		/// <summary>
		/// 显示配送记录界面
		/// </summary>
		public void OnShowPanel3()
        {
            
        }
        /// <summary>
        /// 获取商店物品
        /// </summary>
        public IEnumerator GetShopItem(int type)
        {
            // EscapeUriString escapes characters that are not allowed in a URI but leaves ?, & and
            // = intact, so the query structure survives.
            string url = Util.game + "/shop?itemType=" + type + "&storeId=" + UserData.store.Id;
            url = Uri.EscapeUriString(url);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            // Failures are only logged. shopitems stays as RefreshItem left it, so the goods list
            // stays empty.
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                // The body is parsed twice. First it is read as JsonResult so its code can be
                // checked against StatusType.success. Then result.info is turned back into text
                // with ToString and parsed as ShopResult.
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (result.code == (int)StatusType.success)
                {
                    ShopResult shopresult = JsonConvert.DeserializeObject<ShopResult>(result.info.ToString());
                    // UserData.storerules is replaced as a whole only when StoreRules is present;
                    // otherwise the previous rules, which Buy and RefreshShop use, are kept.
                    if (shopresult.StoreRules != null)
                    {
                        UserData.storerules = JsonConvert.DeserializeObject<Dictionary<int, StoreRule>>(shopresult.StoreRules.ToString());
                    }
                    if (shopresult.ShopItems != null)
                    {
                        Item[] items = JsonConvert.DeserializeObject<Item[]>(shopresult.ShopItems.ToString());

                        // Each goods button is recorded in shopitems so that the next RefreshItem
                        // can destroy it.
                        foreach (Item item in items)
                        {
                            ShopItemBtn btn = Model.IO.assetManager.LoadGameObject("ShopItemBtn", true, ItemContent.transform, true, AssetType.Prefab, AssetType.UI).AddComponent<ShopItemBtn>();
                            btn.InitBtn(item);
                            shopitems.Add(btn);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 刷新商店类目
        /// </summary>
        public IEnumerator RefreshShop()
        {
            string url = Util.game + "/refreshShop?storeId=" + UserData.store.Id;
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
                    // On success the local copy is updated without fetching again. The refresh
                    // time becomes the device's local time in the current culture's string format,
                    // and every rule's ResidueBuy is reset to 500.
                    UserData.store.LastRefreshRulesTime = DateTime.Now.ToString();
                    foreach (KeyValuePair<int, StoreRule> keyvalue in UserData.storerules)
                    {
                        keyvalue.Value.ResidueBuy = 500;
                    }
                    // Then reloads the goods list with type -1; this also stops any GetShopItem
                    // that is still pending.
                    RefreshItem(-1);
                }
            }
        }
        /// <summary>
        /// 付款
        /// </summary>
        public IEnumerator Buy()
        {
            // Serializes the whole delivery list as a JSON array; an empty list is sent as "[]".
            string all = JsonConvert.SerializeObject(deliveryList.ToArray());
            // EscapeDataString encodes the JSON fully, including & and =, so it stays a single
            // query value.
            string url = Util.game + "/buy?deliveryItems=" + Uri.EscapeDataString(all) + "&storeId=" + UserData.store.Id + "&shopBuildingId=" + mainpanel.buildingId;
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                // Local state changes only after the server reports success. On any failure
                // deliveryList is kept, so a later click resends the same items.
                if (result.code == (int)StatusType.success)
                {
                    foreach (DeliveryItem item in deliveryList)
                    {
                        // Deducts price times amount for each line. For example, Price 30 and
                        // Amount 2 take 60 from Gold and 2 from that rule's ResidueBuy. item.Id
                        // must be a key in UserData.storerules, or the indexer throws
                        // KeyNotFoundException.
                        UserData.user.Gold -= item.Item.Price * item.Amount;
                        UserData.storerules[item.Id].ResidueBuy -= item.Amount;
                    }
                    deliveryList.Clear();
                }
            }
        }
        /// <summary>
        /// 隐藏本界面
        /// </summary>
        public void OnHidePanel()
        {
            // Closes through panelManager under PanelType.ShopPanel, the same key that ShopTypeBtn
            // and TypeBtn use to find this component.
            IO.panelManager.ClearPanel(PanelType.ShopPanel);
        }
    }
}
