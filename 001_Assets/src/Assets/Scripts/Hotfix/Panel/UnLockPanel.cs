using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Hotfix;
using Model;
using Newtonsoft.Json;

public class UnLockPanel : MonoBehaviour
{
    public DecorateItemBtn btn;
    public int type, level;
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
    void Update()
    {

    }
    public void InitPanel(int type, int level, DecorateItemBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;

        nameText.text = UserData.shelfDict[UserData.store.BigType][type][level - 1].Name;
        goldText.text = "解锁 " + UserData.shelfDict[UserData.store.BigType][type][level - 1].Price;
        infoText.text = "售价 " + UserData.shelfDict[UserData.store.BigType][type][level - 1].Price;
        GameUtil.SetBackground(UserData.shelfDict[UserData.store.BigType][type][level - 1].BigType
                + "/" + UserData.shelfDict[UserData.store.BigType][type][level - 1].Img,
                icon, AssetType.DECORATE);
    }

    public void OnUnlock()
    {
        if(int.Parse(UserData.store.UnlockLevel.Split(',')[type]) != level - 1)
        {
            Model.IO.tips2Manager.CreateTips2("解锁失败,请解锁之前的");
            OnHidePanel();
            return;
        }

        if (UserData.user.Gold >= UserData.shelfDict[UserData.store.BigType][type][level - 1].Price)
        {
            StartCoroutine(unlockShelf());
        }
        else
        {
            Model.IO.tips2Manager.CreateTips2("金币不够了");
        }

    }

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.UnLockPanel);
    }

    public IEnumerator unlockShelf()
    {

        var url = System.Uri.EscapeUriString(Util.game + "/unlockShelf?storeId=" + UserData.store.Id + "&unlockIndex="
            + type + "&bigType=" + UserData.store.BigType);

        UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jr = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

            if (jr.code == 1)
            {
                UserData.user.Gold -= UserData.shelfDict[UserData.store.BigType][type][level - 1].Price;
                Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();

                UserData.store.UnlockLevel = jr.info.ToString();
                btn.InitRefresh();
                Model.IO.tips2Manager.CreateTips2("解锁成功");
                yield return StartCoroutine(UseShelf());
            }
            else
            {
                Model.IO.tips2Manager.CreateTips2("解锁失败");
            }
            OnHidePanel();
        }
    }

    
    public IEnumerator UseShelf()
    {

        var url = System.Uri.EscapeUriString(Util.game + "/useShelf?storeId=" + UserData.store.Id + "&index="
            + type + "&level=" + level + "&bigType=" + UserData.store.BigType);

        UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jr = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

            if (jr.code == 1)
            {
                UserData.store.UseLevel = jr.info.ToString();
                foreach (var item in btn.btn.decorateItemBtnDict[type])
                {
                    item.InitRefresh();
                }
                Hotfix.IO.panelManager.OpenPanel(PanelType.MainPanel).container.GetComponent<MainPanel>().InitStoreRefresh();

                if (UserData.guideId == 2)
                {
                    UserData.guideId = 3;
                    Hotfix.IO.gamedataManager.SaveUserData("user");
                    Hotfix.IO.panelManager.OpenPanel(PanelType.MainPanel).container.GetComponent<MainPanel>().StartGuide();
                }
            }
            else
            {
                Model.IO.tips2Manager.CreateTips2("使用失败");
            }
        }
    }
}
