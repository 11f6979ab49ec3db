using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Model;
using Hotfix;

public class UnLockCharacterPanel : MonoBehaviour
{
    public CharacterItemBtn btn;
    public int type, level;
    public Text nameText, goldText, infoText;
    public Image icon;
    public Button unLockBtn, backBtn;

    private void Awake()
    {
        icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Image", "Image");
        unLockBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UnLockBtn");
        unLockBtn.onClick.AddListener(OnUnlock);
        infoText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "Mask");
        backBtn.onClick.AddListener(OnHidePanel);
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
        goldText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "UnLockBtn", "Text");
    }
    void Update()
    {

    }
    public void InitPanel(int type, int level, CharacterItemBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;

        nameText.text = UserData.characterDict[type][0].Name;
        goldText.text = "解锁 " + UserData.characterDict[type][0].Price;
        infoText.text = "解锁价格" + UserData.characterDict[type][0].Price;
        GameUtil.SetBackground(UserData.characterDict[type][0].Img.ToString(), icon, AssetType.CHARACTER);
    }

    public void OnUnlock()
    {
        StartCoroutine(UnlockCharacter());
    }

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.UnLockCharacterPanel);
    }

    public IEnumerator UnlockCharacter()
    {

        var url = System.Uri.EscapeUriString(Util.game + "/unlockCharacter?storeId=" + UserData.store.Id + "&characterType=" + type);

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
                UserData.user.Gold -= UserData.characterDict[type][0].Price;
                Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();
                UserCharacter userCharacter = JsonConvert.DeserializeObject<UserCharacter>(jr.info.ToString());
                userCharacter.Character = JsonConvert.DeserializeObject<Character>(userCharacter.Character.ToString());
                UserData.userCharacterDict.Add(type, userCharacter);
                var split = UserData.store.UnlockCharacterLevel.Split(',');
                split[type] = "1";
                UserData.store.UnlockCharacterLevel = string.Join(",", split);
                btn.InitBtn(type, int.Parse(split[type]));
                
                Model.IO.tips2Manager.CreateTips2("解锁成功~");
                OnHidePanel();
            }
            else
            {
                Model.IO.tipswindowManager.CreateTipsWindow("提示", jr.info.ToString(), "确认", "取消");
            }
        }
    }
}
