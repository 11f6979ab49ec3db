using Hotfix;
using Hotfix.IO;
using Model;
using Model.IO;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UnLockPanel : MonoBehaviour
{
    public DecorateItemBtn btn;
    public int type;
    public int level;
    public Image icon;
    public Text nameText, goldText, infoText;
    public Button unLockBtn, backBtn;
    private void Awake()
    {
        icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Icon", "Image");
        unLockBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UnLockBtn");
        unLockBtn.onClick.AddListener(OnUnlock);
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "Mask");
        backBtn.onClick.AddListener(OnHidePanel);
        infoText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
        goldText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "UnLockBtn", "Text");
    }
    private void Update()
    {
    }
    public void InitPanel(int type,int level,DecorateItemBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;
        nameText.text = UserData.shelfDict[UserData.store.BigType][type][level-1].Name;
        goldText.text = "解锁 " + UserData.shelfDict[UserData.store.BigType][type][level-1].Price.ToString();
        infoText.text = "售价 " + UserData.shelfDict[UserData.store.BigType][type][level-1].Price.ToString();
        GameUtil.SetBackground(UserData.shelfDict[UserData.store.BigType][type][level-1].BigType+"/"+UserData.shelfDict[UserData.store.BigType][type][level-1].Img.ToString(), icon, AssetType.Shelf);
    }
    public void OnUnlock()
    {
        string[] unlockLevels= UserData.store.UnlockLevel.Split(',');
        if(int.Parse(unlockLevels[type])==level-1)
        {
            if (UserData.user.Gold >= UserData.shelfDict[UserData.store.BigType][type][level - 1].Price)
            {
                StartCoroutine(unlockShelf());
            }
            else
            {
                tips2Manager.CreateTips2("金币不够了");
            }
        }
        else
        {
            tips2Manager.CreateTips2("解锁失败,请解锁之前的");
            OnHidePanel();
        }
        
    }
    public void OnHidePanel()
    {
        panelManager.ClearPanel(PanelType.UnLockPanel);
    }
    public IEnumerator unlockShelf()
    {
        string uri = System.Uri.EscapeUriString(Util.game + "/unlockShelf?storeId=" + UserData.store.Id + "&unlockIndex=" + type + "&bigType=" + UserData.store.BigType);
        UnityWebRequest webrequest = UnityWebRequest.Get(uri);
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
                UserData.user.Gold -= UserData.shelfDict[UserData.store.BigType][type][level - 1].Price;
                panelManager.GetPanelInfo(PanelType.DecoratePanel).container.GetComponent<MainPanel>().InitRefresh();
                UserData.store.UnlockLevel = result.info.ToString();
                btn.InitRefresh();
                tips2Manager.CreateTips2("解锁成功");
                yield return StartCoroutine(UseShelf());
            }
            else
            {
                tips2Manager.CreateTips2("解锁失败");
            }
            OnHidePanel();
        }

    }
    public IEnumerator UseShelf()
    {
        string uri = System.Uri.EscapeUriString(Util.game + "/useShelf?storeId=" + UserData.store.Id + "&index=" + type + "&level=" + level + "&bigType="+UserData.store.BigType);
        UnityWebRequest webrequest = UnityWebRequest.Get(uri);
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
                UserData.store.UseLevel = result.info.ToString();
                foreach(DecorateItemBtn btn in this.btn.btn.decorateItemBtnDict[type])
                {
                    btn.InitRefresh();
                }
                panelManager.OpenPanel(PanelType.DecoratePanel).container.GetComponent<MainPanel>().InitStoreRefresh();
                if(UserData.guideId == 2)
                {
                    UserData.guideId = 3;
                    gamedataManager.SaveUserData("user");
                    panelManager.OpenPanel(PanelType.DecoratePanel).container.GetComponent<MainPanel>().StartGuide();
                }
            }
            else
            {
                tips2Manager.CreateTips2("使用失败");
            }
        }
    }
}
