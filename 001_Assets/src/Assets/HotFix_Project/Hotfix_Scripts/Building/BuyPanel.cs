using MELNOTIX.FWW.Tools;
using Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Common;
using UnityEngine.Networking;
using LitJson;
using Hotfix;
using Hotfix.BackpackPanel;
using Hotfix.CharacterPanel;
using Hotfix.FloorPanel;
using Hotfix.GuidePanel;
using Hotfix.MainPanel;
using Hotfix.PanelBuying;
using Hotfix.PopupPanel;

public class BuyPanel : MonoBehaviour
{
    public BackpackListBtn btn;
    public int type;
    public int level;

    public Text nameText;
    public Text amountText;
    public Text goldText;
    public Image icon;
    public Button buyBtn;

    public Button backBtn;


    void Awake()
    {
        buyBtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "BuyBtn");
        buyBtn.onClick.AddListener(OnBuyBtn);

        backBtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "Mask");
        backBtn.onClick.AddListener(OnHidePanel);

        nameText = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
        amountText = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "BG", "Amount");
        goldText = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "BG", "BuyBtn", "Gold");
        icon = Hotfix.GameUtil.GetChildComponent<Image>(gameObject, "BG", "Image","Image");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitPanel(int type, int level,BackpackListBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;
        nameText.text = UserData.itemDict[UserData.store.BigType][type][level - 1].Name;
        goldText.text = "购买 " + UserData.itemDict[UserData.store.BigType][type][level - 1].Price;
        Hotfix.GameUtil.SetBackground(UserData.itemDict[UserData.store.BigType][type][level - 1].BigType + "/" + UserData.itemDict[UserData.store.BigType][type][level - 1].Img, icon, AssetType.Resource);
        InitRefresh();
    }

    public void InitRefresh()
    {
        foreach (UserItem data in UserData.userItemDict.Values)
        {
            if (data.Item.MainType == type && data.Item.Level == level)
            {
                amountText.text = "数量" + data.Amount.ToString() + "个";
                return;
            }
        }
        amountText.text = "数量" + 0 + "个";
    }

    public void OnBuyBtn()
    {
        if (UserData.user.Gold >= UserData.itemDict[UserData.store.BigType][type][level - 1].Price)
        {
            StartCoroutine(Buy());
        }
        else
        {
            Model.IO.tipswindowManager.CreateTipsWindow("提示", "资金不足", "确认", "取消",null);
        }


    }

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.BuyPanel);
    }

    public IEnumerator Buy()
    {

        if (UserData.store.Level >= UserData.itemDict[UserData.store.BigType][type][level - 1].OpenLevel)
        {
            string url = Uri.EscapeUriString(Model.Util.game + "/buyItem" + "?storeId="+ UserData.store.Id+"&mainType="+ type + "&level="+ level + "&bigType="+ UserData.store.BigType);

            UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();

            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (result.code == 1)
                {
                    UserItem s = JsonConvert.DeserializeObject<UserItem>(result.info.ToString());
                    s.Item = JsonConvert.DeserializeObject<Item>(s.Item.ToString());
                    if (UserData.userItemDict.ContainsKey(s.Id))
                    {
                        UserData.userItemDict[s.Id].Amount += 1;
                    }
                    else
                    {
                        UserData.userItemDict.Add(s.Id, s);
                    }

                    StoreModel storeModel = Hotfix.IO.storeManager.GetStore(UserData.store.Slot);
                    storeModel.ShelfItem[type].gameObject.SetActive(true);
                    foreach (Transform items in storeModel.ShelfItem[type].transform)
                    {
                        Hotfix.GameUtil.SetBackground(UserData.store.BigType + "/" + UserData.itemDict[UserData.store.BigType][type][level - 1].Img, items.gameObject.GetComponent<SpriteRenderer>(),AssetType.Resource);
                    }

                    InitRefresh();

                    foreach (BackpackItemBtn data in btn.backpackItemBtnDict[type])
                    {
                        data.InitRefresh();
                    }
                    UserData.user.Gold -= UserData.itemDict[UserData.store.BigType][type][level - 1].Price;
                    Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();
                    if(UserData.guideId == 4)
                    {
                        UserData.guideId = 5;
                        Hotfix.IO.gamedataManager.SaveUserData("user");
                        Hotfix.IO.panelManager.OpenPanel(PanelType.MainPanel).container.GetComponent<MainPanel>().StartGuide(); 
                    }
                }
                else
                {
                    Model.IO.tipswindowManager.CreateTipsWindow("提示", "资金不足", "确认", "取消",null);
                }
            }
        }
        else
        {
            Model.IO.tipswindowManager.CreateTipsWindow("提示", "请先提高店铺等级", "确认", "取消",null);
        }
    }
}
