/*
 * Buys one more unit of the item at a given main type and level for the current store. InitPanel
 * records the slot and the list button, then shows the name, price and icon. InitRefresh shows how
 * many units the user owns. OnBuyBtn checks gold locally before starting Buy. Buy checks the store
 * level, calls the server, then updates in turn the local inventory, the store shelf, the backpack
 * slots, the gold and the main panel.
 */
using Hotfix;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class BuyPanel : MonoBehaviour
{
    public Text nameText;
    public Text amountText;
    public Text goldText;
    public Image icon;
    public Button buyBtn;
    public Button backBtn;
    public int type;
    public int level;
    public BackpackListBtn btn;
    void Awake()
    {
        buyBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BuyBtn");
        buyBtn.onClick.AddListener(OnBuyBtn);
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "Mask");
        backBtn.onClick.AddListener(OnHidePanel);
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
        amountText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Amount");
        goldText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "BuyBtn", "Gold");
        icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Image", "Image");


    }
    public void InitPanel(int type, int level, BackpackListBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;
        // Uses the same lookup as the slot buttons: store big type, then main type, then level
        // minus one.
        nameText.text = UserData.itemDict[UserData.store.BigType][type][level - 1].Name;
        goldText.text = "购买 " + UserData.itemDict[UserData.store.BigType][type][level - 1].Price;
        GameUtil.SetBackground(UserData.itemDict[UserData.store.BigType][type][level - 1].BigType + "/"
            + UserData.itemDict[UserData.store.BigType][type][level - 1].Img, icon, AssetType.AssetBundle);
        InitRefresh();
    }
    public void InitRefresh()
    {
        // Shows the amount of the first owned entry with this type and level, or 0 if there is
        // none.
        foreach (UserItem item in UserData.userItemDict.Values)
        {
            if (item.Item.MainType == type && item.Item.Level == level)
            {
                amountText.text = "数量" + item.Amount.ToString() + "个";
                return;
            }
        }
        amountText.text = "数量" + 0 + "个";
    }
    public void OnBuyBtn()
    {
        // With 100 gold and a price of 120, the tip appears and no request is sent. With 150 gold,
        // the purchase proceeds.
        if (UserData.user.Gold < UserData.itemDict[UserData.store.BigType][type][level - 1].Price)
        {
            Model.IO.tipswindowManager.CreateTipsWindow("提示", "资金不足", "确认", "取消");
            return;
        }
        StartCoroutine(Buy());
    }
    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.BuyPanel);
    }

    public System.Collections.IEnumerator Buy()
    {
        // Items whose OpenLevel exceeds the store level are refused before any request is made.
        if (UserData.store.Level < UserData.itemDict[UserData.store.BigType][type][level - 1].OpenLevel)
        {
            Model.IO.tipswindowManager.CreateTipsWindow("提示", "请先提高店铺等级", "确认", "取消");
            yield break;
        }
        string url = Model.Util.game + "/buyItem?storeId=" + UserData.store.Id + "&mainType=" + type + "&level=" + level +"&bigType="+UserData.store.BigType;
        url = System.Uri.EscapeUriString(url);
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
                // The returned UserItem carries its Item as raw JSON, which is parsed again into
                // an Item.
                var userItem = JsonConvert.DeserializeObject<UserItem>(result.info.ToString());
                userItem.Item = JsonConvert.DeserializeObject<Item>(userItem.Item.ToString());
                // A known entry gains exactly one unit locally, whatever amount the server
                // returned. A new id is added as returned.
                if (UserData.userItemDict.ContainsKey(userItem.Id))
                {
                    UserData.userItemDict[userItem.Id].Amount += 1;
                }
                else
                {
                    UserData.userItemDict.Add(userItem.Id, userItem);
                }
                //购买更新货架
                var model = IO.storeManager.GetStore(UserData.store.Slot);
                // Shows the shelf slot for this type and sets every child sprite to the bought
                // item's image.
                model.ShelfItem[type].gameObject.SetActive(true);
                foreach (Transform item in model.ShelfItem[type].transform)
                {
                    GameUtil.SetBackground(UserData.store.BigType+"/"+UserData.itemDict[UserData.store.BigType][type][level-1].Img, item.gameObject.GetComponent<SpriteRenderer>(), AssetType.AssetBundle);
                }
                //刷新背包
                InitRefresh();
                // Refreshes every slot of this type, since a purchase can change counts and tints.
                foreach (var item in btn.backpackItemBtnDict[type])
                {
                    item.InitRefresh();
                }
                // Gold is deducted locally only after success; for example, 150 gold and a price
                // of 120 leave 30.
                UserData.user.Gold -= UserData.itemDict[UserData.store.BigType][type][level - 1].Price;

                var mainpanel = IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>();
                mainpanel.InitRefresh();
                // At guide step 4, the guide advances to step 5, the user data is saved, and the
                // main panel resumes the guide.
                if (UserData.guideId == 4)
                {
                    UserData.guideId = 5;
                    IO.gamedataManager.SaveUserData("user");
                    IO.panelManager.OpenPanel(PanelType.MainPanel).container.GetComponent<MainPanel>().StartGuide();
                }
            }
            else
            {
                // Any non-success code is reported to the player as insufficient funds.
                Model.IO.tipswindowManager.CreateTipsWindow("提示", "资金不足", "确认", "取消");
            }
        }
    }
}
