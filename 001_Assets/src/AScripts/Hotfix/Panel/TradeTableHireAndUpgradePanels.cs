/*
 * Unity UI components for a trade table, a list of other stores' trade tables, and staff payment
 * and store upgrade dialogs. Each component caches its child widgets and wires button listeners in
 * Awake or InitBtn(), before any data is shown. Actions send GET requests to endpoints under
 * Util.game from coroutines. On a success code, the code edits the shared UserData caches (gold,
 * inventory, store level) and rebuilds the affected panels. TradeTableItemBtn finds the open
 * TradeTablePanel through panelManager, edits that panel's data.UserItems, and then calls its
 * InitRefresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Hotfix;
using Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
/// <summary>
/// A row for one stack of items, used in two modes: type 1 is a listing on the trade table and type
/// 2 is an entry in the user's own inventory.
/// </summary>
public class TradeTableItemBtn : MonoBehaviour
{
    public UserItem data;
    public Image iconimage;
    public Text nametext;
    public Text infotext;
    public Button btn;
    public Button buybtn;
    void Awake()
    {
        InitBtn();
    }

    /// <summary>
    /// Looks up the child widgets by name and wires the buy button. It runs from Awake, so the
    /// InitBtn(UserItem,int) overload can use these references once the component has been added.
    /// </summary>
    public void InitBtn()
    {
        iconimage = gameObject.GetChildComponent<Image>("Icon");
        nametext = gameObject.GetChildComponent<Text>("Name");
        infotext = gameObject.GetChildComponent<Text>("Info");
        btn = gameObject.GetChildComponent<Button>("Btn");
        buybtn = gameObject.GetChildComponent<Button>("BuyBtn");
        buybtn.onClick.AddListener(OnUserBuy);
    }

    /// <summary>
    /// Fills the row from a UserItem and picks its mode. Both modes share the same Btn widget but
    /// give it a different sprite and a different click handler.
    /// </summary>
    public void InitBtn(UserItem data,int type)
    {
        this.data = data;
        Hotfix.GameUtil.SetBackground(data.Item.Img.ToString(), iconimage, new[] { AssetType.Item });
        nametext.text = data.Item.Name;
        // Type 1 shows the listing's own Price and Amount, and clicking Btn pulls the stack off
        // the table.
        if (type == 1)
        {
            Hotfix.GameUtil.SetBackground("下架按钮@2x", btn.image, new[] { AssetType.Item });
            infotext.text = "售价: " + data.Price + "元" + "\n剩余: " + data.Amount + "件";
            btn.onClick.AddListener(OnOutTradeTable);
        }
        else
        {
            // Inventory rows hide the buy button and show the item's base Item.Price instead of a
            // listing price. Clicking Btn opens the panel for putting the item on the table.
            this.buybtn.gameObject.SetActive(false);
            Hotfix.GameUtil.SetBackground("上架按钮@2x", btn.image, new[] { AssetType.Item });
            infotext.text = "进价: " + data.Item.Price + "元" + "\n剩余: " + data.Amount +"件";
            btn.onClick.AddListener(OnShowTradeTablePanel);
            
        }

    }

    /// <summary>
    /// Opens PutTradeTablePanel and passes it this row's stack to prefill.
    /// </summary>
    public void OnShowTradeTablePanel()
    {
        GameObject UI=Hotfix.IO.panelManager.OpenPanel(PanelType.PutTradeTablePanel).container;
        PutTradeTablePanel panel = Hotfix.GameUtil.GetComponent<PutTradeTablePanel>(UI);
        panel.InitPanel(data);
    }

    public void OnOutTradeTable()
    {
        StartCoroutine(OutTradeTable());
    }
    public void OnUserBuy()
    {
        StartCoroutine(UserBuy());
    }

    /// <summary>
    /// Takes the whole stack back off the open trade table and merges it into the local inventory.
    /// Both the table id and the store id in the request come from shared state, so TradeTablePanel
    /// must be open and UserData.store must be set.
    /// </summary>
    public IEnumerator OutTradeTable()
    {
        var panel = Hotfix.GameUtil.GetComponent<TradeTablePanel>(Hotfix.IO.panelManager.GetPanelInfo(PanelType.TradeTablePanel).container);
        // The amount sent is the full data.Amount, so the server is asked to return the entire
        // stack at once.
        var url = Uri.EscapeUriString(Util.game + "/outTradeTable?userItemId=" + data.Id + "&tradeTableId=" + panel.data.Id + "&amount=" + data.Amount+"&storeId="+UserData.store.Id);
        using var webrequest = UnityWebRequest.Get(url);
        
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            // Local state changes only on a success code. A network or HTTP error is only logged
            // and leaves the table and the inventory as they were.
            if (json.code == (int)StatusType.success)
            {
                Item item = data.Item;
                bool flag = false;
                // Every inventory entry whose Item.Id matches receives the returned amount, not
                // just the first. For example, returning 4 units when the inventory holds 3 of
                // that item leaves 7.
                foreach (UserItem info in UserData.userItemDict.Values)
                {
                    if (info.Item.Id == data.Item.Id)
                    {
                        info.Amount += data.Amount;
                        flag = true;
                    }
                }

                // No inventory entry holds this item, so a new entry is made from a copy of the
                // Item. Its id is data.Id when the response info is empty, and otherwise the id
                // the server sent back.
                if (!flag)
                {
                    if (string.IsNullOrEmpty(json.info.ToString()))
                    {
                        UserItem userItem = new UserItem(data.Id,new Item(item.Id,item.Name,item.BigType,item.MainType,item.Price,item.Img,item.Des),data.Amount,data.Price);
                    GameObject Btn = Model.IO.assetManager.LoadGameObject("TradeTableItemBtn",false, panel.Content1.transform, true, new[] { AssetType.Prefab, AssetType.UI });
                    TradeTableItemBtn TBtn = Hotfix.GameUtil.AddComponent<TradeTableItemBtn>(Btn);
                    TBtn.InitBtn(userItem,2);
                    // The dictionary key is the same value passed as the new entry's id.
                    // TradePanel lookups index by info.Id and need the two to match.
                    UserData.userItemDict.Add(data.Id,userItem);
                    }
                    else
                    {
                        UserItem userItem = new UserItem(int.Parse(json.info.ToString()), new Item(item.Id, item.Name, item.BigType, item.MainType, item.Price, item.Img, item.Des),data.Amount,data.Price);
                        GameObject Btn = Model.IO.assetManager.LoadGameObject("TradeTableItemBtn",false, panel.Content1.transform, true, new[] { AssetType.Prefab, AssetType.UI });
                        TradeTableItemBtn TBtn = Hotfix.GameUtil.AddComponent<TradeTableItemBtn>(Btn);
                        TBtn.InitBtn(userItem,2);
                        UserData.userItemDict.Add(userItem.Id,userItem);
                    }
                }
                // Subtracting the amount from itself sets it to zero, so the stack is then dropped
                // from the table's list below.
                data.Amount -= data.Amount;
                if (data.Amount == 0)
                {
                    // Rebuilds the array without any entry for this Item.Id. If the table held two
                    // listings of the same item, both are removed.
                    List<UserItem> items = new List<UserItem>();
                    foreach (UserItem info in panel.data.UserItems)
                    {
                        if (info.Item.Id != data.Item.Id)
                        {
                            items.Add(info);
                        }
                    }
                    panel.data.UserItems = items.ToArray();
                    
                }
                // Redraws both columns from the edited panel.data and the edited
                // UserData.userItemDict.
                panel.InitRefresh();
            }
        }

        
    }
    /// <summary>
    /// Buys the whole listed stack from the open trade table. The request mirrors OutTradeTable,
    /// but it also charges the user's gold and refreshes MainPanel.
    /// </summary>
    public IEnumerator UserBuy()
    {
        var panel = Hotfix.GameUtil.GetComponent<TradeTablePanel>(Hotfix.IO.panelManager.GetPanelInfo(PanelType.TradeTablePanel).container);
        var url = Uri.EscapeUriString(Util.game + "/userBuy?userItemId=" + data.Id + "&tradeTableId=" + panel.data.Id + "&amount=" + data.Amount+"&storeId="+UserData.store.Id);
        var webrequest = UnityWebRequest.Get(url);
        
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == (int)StatusType.success)
            {
                bool flag = false;
                foreach (UserItem info in UserData.userItemDict.Values)
                {
                    if (info.Item.Id == data.Item.Id)
                    {
                        info.Amount += data.Amount;
                        flag = true;
                    }
                }
                if (!flag)
                {
                    // A new inventory entry is made only when no existing entry shares the
                    // Item.Id. The id comes from the response info when that is not empty, and
                    // otherwise from the listing's id.
                    UserItem userItem = new UserItem(string.IsNullOrEmpty(json.info.ToString()) ? data.Id : int.Parse(json.info.ToString()), data.Item, data.Amount, data.Price);
                    UserData.userItemDict.Add(userItem.Id, userItem);
                }
                // The local charge is price times amount. For example, a price of 5 and an amount
                // of 4 takes 20 gold. Nothing here checks beforehand that the user can afford it.
                UserData.user.Gold -= data.Price * data.Amount;
                // MainPanel must already be open. Its InitRefresh is what shows the new gold
                // total.
                Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();

                // The stack is set to zero and its item is removed from the table's list, in the
                // same way as in OutTradeTable.
                data.Amount -= data.Amount;
                if (data.Amount == 0)
                {
                    List<UserItem> items = new List<UserItem>();
                    foreach (UserItem info in panel.data.UserItems)
                    {
                        if (info.Item.Id != data.Item.Id)
                        {
                            items.Add(info);
                        }
                    }
                    panel.data.UserItems = items.ToArray();
                    
                }
                panel.InitRefresh();
            }
        }
    }
    
}
/// <summary>
/// A two-column view: Content1 holds the current trade table's listings (type 1 rows) and Content2
/// holds the user's inventory (type 2 rows).
/// </summary>
public class TradeTablePanel : MonoBehaviour
{
    /// <summary>
    /// The open table. TradeTableItemBtn reads its Id for requests and replaces its UserItems array
    /// after a change.
    /// </summary>
    public TradeTable data;
    public Button backbtn;
    public Text infotext;
    public Text titletext;
    public GameObject Content1;
    public GameObject Content2;
    void Awake()
    {
        InitPanel();
    }

    public void InitPanel()
    {
        backbtn = gameObject.GetChildComponent<Button>("BG","BackBtn");
        infotext = gameObject.GetChildComponent<Text>("Info");
        titletext = gameObject.GetChildComponent<Text>("BG","Title");
        Content1 = gameObject.GetChildGameObject("ScrollView1", "Viewport", "Content");
        Content2 = gameObject.GetChildGameObject("ScrollView2", "Viewport", "Content");
        backbtn.onClick.AddListener(OnHidePanel);
    }
    /// <summary>
    /// 初始化用户的
    /// </summary>
    public void InitPanel(TradeTable data)
    {
        // The data is stored before any rows are built, because the rows' coroutines read
        // panel.data later through panelManager.
        this.data = data;
        titletext.text = "交易桌";
        // When UserItems is null, no listing rows are built and infotext keeps its prefab text.
        if (data.UserItems != null)
        {
            int number = 0;
            if (data.UserItems.Length > 0)
            {
                foreach (UserItem info in data.UserItems)
                {
                    GameObject Btn = Model.IO.assetManager.LoadGameObject("TradeTableItemBtn",false,Content1.transform, true, new[] { AssetType.Prefab, AssetType.UI });
                    TradeTableItemBtn TBtn = Hotfix.GameUtil.AddComponent<TradeTableItemBtn>(Btn);
                    TBtn.InitBtn(info,1);
                    number += info.Amount;
                }
            }

            // Shows the total units on the table. For example, listings of 3 and 5 display "8".
            infotext.text = number.ToString();
        }

        foreach (UserItem info in UserData.userItemDict.Values)
        {
            GameObject userBtn = Model.IO.assetManager.LoadGameObject("TradeTableItemBtn",false,Content2.transform, true, new[] { AssetType.Prefab, AssetType.UI });
            TradeTableItemBtn TBtn = Hotfix.GameUtil.AddComponent<TradeTableItemBtn>(userBtn);
            // Looks up the entry again by info.Id. This expects every key to equal its entry's Id,
            // because otherwise the indexer throws KeyNotFoundException.
            TBtn.InitBtn(UserData.userItemDict[info.Id],2);
        }
    }

    /// <summary>
    /// Rebuilds the rows after TradeTableItemBtn has edited data.UserItems or the inventory. Old
    /// rows are removed first so that rows are not repeated.
    /// </summary>
    public void InitRefresh()
    {
        foreach (Transform child in Content2.transform)
        {
            Hotfix.GameUtil.SafeDestroy(child.gameObject);
        }
        // Content1 is cleared and rebuilt only when UserItems is not null. A null array leaves the
        // old listing rows and the total in place.
        if (data.UserItems != null)
        {
            foreach (Transform child in Content1.transform)
            {
                Hotfix.GameUtil.SafeDestroy(child.gameObject);
            }
           
            int number = 0;
            foreach (UserItem info in data.UserItems)
            {
                GameObject Btn = Model.IO.assetManager.LoadGameObject("TradeTableItemBtn",false,Content1.transform, true, new[] { AssetType.Prefab, AssetType.UI });
                TradeTableItemBtn TBtn = Hotfix.GameUtil.AddComponent<TradeTableItemBtn>(Btn);
                TBtn.InitBtn(info,1);
                number += info.Amount;
            }
            infotext.text = number.ToString();
        }
        foreach (UserItem info in UserData.userItemDict.Values)
        {
            GameObject Btn = Model.IO.assetManager.LoadGameObject("TradeTableItemBtn",false,Content2.transform, true, new[] { AssetType.Prefab, AssetType.UI });
            TradeTableItemBtn TBtn = Hotfix.GameUtil.AddComponent<TradeTableItemBtn>(Btn);
            TBtn.InitBtn(UserData.userItemDict[info.Id],2);
        }
    }
    /// <summary>
    /// Closes the panel through panelManager, not by deactivating the object.
    /// </summary>
    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.TradeTablePanel);
    }
}
/// <summary>
/// A row in the trade table list that names a store and one of its listed items. Clicking it moves
/// the game to that store.
/// </summary>
public class TradeTableListBtn : MonoBehaviour
{
    public TradeTableUserItem data;
    public Text nameText;
    private void Awake()
    {
        InitBtn();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InitBtn()
    {
        nameText = gameObject.GetChildComponent<Text>("Name");
        gameObject.GetChildComponent<Button>("Button").onClick.AddListener(OnEnterMain);
    }

    /// <summary>
    /// Shows the store id followed by the item's name. This needs the nested UserItem.Item that
    /// TradeTableListPanel parses before calling this method.
    /// </summary>
    public void InitBtn(TradeTableUserItem data)
    {
        this.data = data;
        nameText.text = "店铺id "+data.StoreId;
        nameText.text += "物品" + data.UserItem.Item.Name;
    }
    /// <summary>
    /// Waits for Util.GetStoreById to finish before tearing down the current scene. The processing
    /// and building managers are then cleared, and LoadData is filled with the panels to open and
    /// the panels to clear.
    /// </summary>
    public IEnumerator EnterMain(int id)
    {
        yield return StartCoroutine(Util.GetStoreById(this,id));
        Hotfix.IO.processingManager.ClearAllProcessing();
        Hotfix.IO.buildingManager.ClearAllBuilding();
        LoadData.loadid = 4;
        LoadData.open.Add(PanelType.MainPanel);
        LoadData.clear.Add(PanelType.TradeTableListPanel);
        LoadData.clear.Add(PanelType.LoomSubpackagePanel);
        LoadData.bloadpanel = true;
        // The current MainPanel's building is read before that panel is cleared. The lambda
        // therefore closes over this captured value and uses it to initialise the reopened
        // MainPanel together with the new store's Layer.
        Building building = Hotfix.GameUtil.GetComponent<MainPanel>(Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container).data;
        Hotfix.IO.panelManager.ClearPanel(PanelType.MainPanel);
        LoadData.action = () => Hotfix.GameUtil.GetComponent<MainPanel>(Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container).InitPanel(building, UserData.store.Layer);
        // LoadPanel is opened only after every LoadData field and the action have been set.
        Hotfix.IO.panelManager.OpenPanel(PanelType.LoadPanel);
    }
    public void OnEnterMain()
    {
        StartCoroutine(EnterMain(data.StoreId));
    }
}

/// <summary>
/// Fetches every trade table item from the server when the panel wakes and adds one
/// TradeTableListBtn per entry.
/// </summary>
public class TradeTableListPanel : MonoBehaviour
{
    public GameObject content;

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

    public void InitPanel()
    {
        content = gameObject.GetChildGameObject("Scroll View", "Viewport", "Content");
        var btn = gameObject.GetChildComponent<Button>("BackBtn");
        btn.onClick.AddListener(OnHidePanel);
        // The request starts from Awake, so the list starts loading as soon as the panel is
        // created.
        StartCoroutine(TradeTableList());
    }

    public IEnumerator TradeTableList()
    {
        var url = Uri.EscapeUriString(Util.game + "/tradeTableList");
        var webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == (int)StatusType.success)
            {
                // The response info holds the array as JSON text. Each element's UserItem, and
                // that item's Item, is parsed again from its string form before the row is built.
                var tradeTableUserItems = JsonConvert.DeserializeObject<TradeTableUserItem[]>(json.info.ToString());
                foreach (TradeTableUserItem info in tradeTableUserItems)
                {
                    info.UserItem = JsonConvert.DeserializeObject<UserItem>(info.UserItem.ToString());
                    info.UserItem.Item = JsonConvert.DeserializeObject<Item>(info.UserItem.Item.ToString());
                    GameObject BtnObj = Model.IO.assetManager.LoadGameObject("TradeTableListBtn",false,content.transform, true, new[] { AssetType.Prefab, AssetType.UI });
                    TradeTableListBtn BtnScript = Hotfix.GameUtil.AddComponent<TradeTableListBtn>(BtnObj);
                    BtnScript.InitBtn(info);
                }
            }
        }
    }
    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.TradeTableListPanel);
    }
}
/// <summary>
/// A dialog for paying one character's salary. The text comes from
/// UserData.characterDict[type][level - 1], so level is 1-based: level 1 reads index 0.
/// </summary>
public class PayCharacterPanel : MonoBehaviour
{
    public int type;
    public int level;
    public CharacterItemBtn btn;
    public Image icon;
    public Text nameText;
    public Text goldText;
    public Text levelupText;
    public Button payBtn;
    public Button upBtn;
    public Button backBtn;
    private void Awake()
    {
        icon = gameObject.GetChildComponent<Image>("BG","Icon","Image");
        payBtn = gameObject.GetChildComponent<Button>("BG","PayBtn");
        payBtn.onClick.AddListener(OnPayBtn);
        upBtn = gameObject.GetChildComponent<Button>("BG","UPBtn");
        upBtn.onClick.AddListener(OnUPBtn);
        backBtn = gameObject.GetChildComponent<Button>("Mask");
        backBtn.onClick.AddListener(OnHidePanel);
        nameText = gameObject.GetChildComponent<Text>("BG","Text");
        goldText = gameObject.GetChildComponent<Text>("BG","PayBtn","Gold");
        levelupText = gameObject.GetChildComponent<Text>("BG","UPBtn","Gold");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Stores the character key, its level and the calling CharacterItemBtn, which is refreshed
    /// after a successful payment.
    /// </summary>
    public void InitPanel(int type,int level, CharacterItemBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;
        this.nameText.text = UserData.characterDict[type][level-1].Name;
        this.goldText.text = UserData.characterDict[type][level-1].Salary + "/天";
        this.levelupText.text = UserData.characterDict[type][level - 1].LevelUp4Gold.ToString();
        Hotfix.GameUtil.SetBackground(UserData.characterDict[type][level-1].Img.ToString(), icon, new[] { AssetType.Character });
    }

    /// <summary>
    /// Checks locally that gold covers one salary before sending the request. For example, with 80
    /// gold and a salary of 100, the shortfall tip is shown and no request is sent.
    /// </summary>
    public void OnPayBtn()
    {
        if (UserData.user.Gold >= UserData.characterDict[type][level - 1].Salary)
        {
            StartCoroutine(Pay());
        }
        else
        {
            Model.IO.tipswindowManager.CreateTipsWindow("提示", "支付失败，钱不够", "确认", "取消", null);

        }
    }

    public void OnUPBtn()
    {
        Model.IO.tipswindowManager.CreateTipsWindow("提示", "未完成", "确认", "取消", null);
    }

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.PayCharacterPanel);
    }
    /// <summary>
    /// Tells the server that the store is using this character at this level. On success the salary
    /// is charged locally, and the employee is spawned at the store's position.
    /// </summary>
    public IEnumerator Pay()
    {
        var url = Uri.EscapeUriString(Util.game + "/useCharacter?storeId=" + UserData.store.Id + "&index=" + type+"&level="+level);
        var webrequest = UnityWebRequest.Get(url);
        
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == (int)StatusType.success)
            {
                UserData.user.Gold -= UserData.characterDict[type][level - 1].Salary;
                GameObject MainUI = Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container;
                MainPanel Main = MainUI.GetComponent<MainPanel>();
                Main.InitRefresh();
                // The response info becomes the store's UseCharacterLevel string as-is.
                UserData.store.UseCharacterLevel = json.info.ToString();
                // The working flag is set on the user's character whose key is the CharacterType
                // of this level's definition.
                UserData.userCharacterDict[UserData.characterDict[type][level - 1].CharacterType].Working = true;
                btn.InitRefresh();
                GameObject obj = Hotfix.IO.storeManager.GetStore(UserData.store.Slot).gameObject;
                Vector3 pos = obj.transform.position;
                Hotfix.IO.playercharacterManager.CreateShopEmployeeCharacter(UserData.userCharacterDict[UserData.characterDict[type][level-1].CharacterType],pos);
                Model.IO.tips2Manager.CreateTips2("支付工资成功~", null);
            }
            else
            {
                Model.IO.tipswindowManager.CreateTipsWindow("提示", "支付失败，钱不够", "确认", "取消", null);
            }
            // Any response that reaches this point closes the dialog, whether it succeeded or
            // failed. A network or HTTP error only logs and leaves the dialog open.
            OnHidePanel();
        }
    }
}
/// <summary>
/// A dialog that calls the same useCharacter endpoint as PayCharacterPanel, with the same type and
/// 1-based level lookup.
/// </summary>
public class UPCharacterPanel : MonoBehaviour
{
    public int type;
    public int level;
    public CharacterItemBtn btn;
    public Text nameText;
    public Text goldText;
    public Button buyBtn;
    public Button backBtn;
    private void Awake()
    {
        buyBtn = gameObject.GetChildComponent<Button>("BG","BuyBtn");
        buyBtn.onClick.AddListener(OnBuyBtn);
        backBtn = gameObject.GetChildComponent<Button>("Mask");
        backBtn.onClick.AddListener(OnHidePanel);
        nameText = gameObject.GetChildComponent<Text>("BG","Text");
        goldText = gameObject.GetChildComponent<Text>("BG","BuyBtn","Gold");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InitPanel(int type,int level, CharacterItemBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;
        this.nameText.text = UserData.characterDict[type][level-1].Name;
        this.goldText.text = UserData.characterDict[type][level-1].Salary.ToString();
    }

    public void OnBuyBtn()
    {
        StartCoroutine(Buy());
    }

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.UPCharacterPanel);
    }

    /// <summary>
    /// On success only UseCharacterLevel and the calling button are updated. Unlike Pay, no gold is
    /// charged locally and no employee is spawned here.
    /// </summary>
    public IEnumerator Buy()
    {
        var url = Uri.EscapeUriString(Util.game + "/useCharacter?storeId=" + UserData.store.Id + "&index=" + type+"&level="+level);
        var webrequest = UnityWebRequest.Get(url);
        
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == (int)StatusType.success)
            {
                UserData.store.UseCharacterLevel = json.info.ToString();
                btn.InitRefresh();
            }
            else
            {
                Model.IO.tipswindowManager.CreateTipsWindow("提示", "支付失败，钱不够", "确认", "取消", null);
            }
            // The dialog closes after any parsed response. A network or HTTP error leaves it open.
            OnHidePanel();
        }
    }
}
/// <summary>
/// A dialog for raising the store's level. The cost shown is computed from the current level, and
/// the cost actually charged comes from the server.
/// </summary>
public class UPStorePanel : MonoBehaviour
{
    public Button backBtn;
    public Button upBtn;

    public Text Gold;
    private void Awake()
    {
        backBtn = gameObject.GetChildComponent<Button>("Mask");
        backBtn.onClick.AddListener(OnHidePanel);
        upBtn = gameObject.GetChildComponent<Button>("BG","UPBtn");
        upBtn.onClick.AddListener(OnUPBtn);
        Gold = gameObject.GetChildComponent<Text>("BG","UPBtn","Text");
        // The label shows (Level + 1) * 100. For example, a level 2 store shows 300.
        Gold.text = "升级 " + ((UserData.store.Level + 1) * 100).ToString();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnUPBtn()
    {
        StartCoroutine(UP());
    }

    /// <summary>
    /// Sends the level-up request. On success it raises the level by one, announces any newly
    /// unlocked customer, and charges the amount the server returns. It then refreshes the store
    /// and MainPanel and starts guide step 9.
    /// </summary>
    public IEnumerator UP()
    {
        var url = Uri.EscapeUriString(Util.game + "/storeLevelUp?storeId=" + UserData.store.Id);
        var webrequest = UnityWebRequest.Get(url);
        
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == (int)StatusType.success)
            {
                UserData.store.Level += 1;
                // Customers are keyed by the store level that unlocks them. For example, going
                // from level 2 to 3 announces the customer at key 3, if one exists.
                if (UserData.customerDict.TryGetValue(UserData.store.Level, out var customer))
                {
                    Model.IO.tips3Manager.CreateTips3("恭喜解锁新顾客" + customer.Name,null);
                }
                IStore store = Hotfix.IO.storeManager.GetStore(UserData.store.Slot);
                store.data.Level = UserData.store.Level;
                Model.IO.tips2Manager.CreateTips2("升级成功",null);
                // The gold charged is the integer in the response info, not the (Level + 1) * 100
                // shown on the label.
                UserData.user.Gold -= int.Parse(json.info.ToString());
                store.InitRefresh();
                GameObject UI=Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container;
                MainPanel main = UI.GetComponent<MainPanel>();
                main.InitRefresh();
                // Sets the guide step before StartGuide is called, so the guide resumes at step 9.
                UserData.guideId = 9;
                main.StartGuide();
            }
            else
            {
                // On failure, the server's info text is shown as the message.
                Model.IO.tips2Manager.CreateTips2(json.info.ToString(), null);
            }
            OnHidePanel();
        }
        
    }
    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.UPStorePanel);
    }
}
