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

public class UnLockItemPanel : MonoBehaviour
{
    public BackpackItemBtn btn;
    public int type;
    public int level;
    public Text nameText, goldText,infoText;
    public Image icon;
    public Button unLockBtn, backBtn;
    private void Awake()
    {
        icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Image", "Image");
        unLockBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UnLockBtn");
        unLockBtn.onClick.AddListener(OnUnlock);
        infoText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
        backBtn = GameUtil.GetChildComponent<Button>(gameObject,  "Mask");
        backBtn.onClick.AddListener(OnHidePanel);
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
        goldText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "UnLockBtn", "Text");
    }
    private void Update()
    {
    }
    public void InitPanel(int type,int level,BackpackItemBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;
        nameText.text = UserData.itemDict[UserData.store.BigType][type][level-1].Name;
        goldText.text = "解锁 "+ UserData.itemDict[UserData.store.BigType][type][level-1].UnlockPrice.ToString();
        infoText.text="解锁价格 "+UserData.itemDict[UserData.store.BigType][type][level-1].UnlockPrice.ToString()+"\n"+ (UserData.store.Level < UserData.itemDict[UserData.store.BigType][type][level - 1].OpenLevel ? "<color=red>(需要店铺达到 " + UserData.itemDict[UserData.store.BigType][type][level - 1].OpenLevel+ "级)</color>" : "");
        GameUtil.SetBackground(UserData.itemDict[UserData.store.BigType][type][level-1].BigType+"/"+UserData.itemDict[UserData.store.BigType][type][level-1].Img.ToString(), icon, AssetType.Item);
    }
    public void OnUnlock()
    {
        if(UserData.store.Level < UserData.itemDict[UserData.store.BigType][type][level - 1].OpenLevel)
        {
            tips2Manager.CreateTips2("店铺等级太低，无法解锁！");
            return;
        }
        string[] unlockLevels= UserData.store.UnlockItemLevel.Split(',');
        if (int.Parse(unlockLevels[type]) == level - 1)
        {
            if (UserData.user.Gold >= UserData.itemDict[UserData.store.BigType][type][level - 1].UnlockPrice)
            {
                StartCoroutine(UnlockItem());
            }
            else
            {
                tips2Manager.CreateTips2("钱不够了");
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
        panelManager.ClearPanel(PanelType.UnLockItemPanel);
    }
    public IEnumerator UnlockItem()
    {
        string uri = System.Uri.EscapeUriString(Util.game + "/unlockItem?storeId=" + UserData.store.Id + "&unlockIndex=" + type+ "&bigType=" + UserData.store.BigType);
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
                UserData.user.Gold -= UserData.itemDict[UserData.store.BigType][type][level - 1].UnlockPrice;
                panelManager.GetPanelInfo(PanelType.DecoratePanel).container.GetComponent<MainPanel>().InitRefresh();
                UserData.store.UnlockItemLevel = result.info.ToString();
                btn.InitRefresh();
                tips2Manager.CreateTips2("解锁成功");
                panelManager.OpenPanel(PanelType.SellingPanel).container.GetComponent<SellingPanel>().InitPanel(type, level, btn.btn);
            }
            else
            {
                tips2Manager.CreateTips2("钱不够了");
            }
            OnHidePanel();
        }
    }
}
