/*
 * Shows the unlock offer for one character type and performs the purchase on the server. InitPanel
 * must run after Awake has bound the child widgets; it stores the type, level and calling
 * CharacterItemBtn, then fills the texts and icon from the first entry of that type in
 * UserData.characterDict. The unlock button starts UnlockCharacter, which sends storeId and
 * characterType to the game server. On success it mirrors the change into UserData (gold, owned
 * characters, the store's comma-separated unlock levels), refreshes the main panel and the calling
 * button, then closes itself through panelManager.
 */
using Hotfix;
using static Hotfix.IO;
using Model;
using static Model.IO;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UnLockCharacterPanel : MonoBehaviour
{
    /// <summary>
    /// Button in the character list that opened this panel; it is refreshed after a successful
    /// unlock.
    /// </summary>
    public CharacterItemBtn btn;
    public int type;
    public int level;
    public Text nameText, goldText, infoText;
    public Image icon;
    public Button unLockBtn, backBtn;
    private void Awake()
    {
        // Children are found by path under this object, so the prefab hierarchy must keep these
        // names.
        icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Image", "Image");
        unLockBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UnLockBtn");
        unLockBtn.onClick.AddListener(OnUnlock);
        infoText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "Mask");
        backBtn.onClick.AddListener(OnHidePanel);
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
        goldText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "UnLockBtn", "Text");
    }
    private void Update()
    {
    }
    public void InitPanel(int type, int level, CharacterItemBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;
        // Index 0 is the first entry for the type; name, price and image always come from it
        // regardless of the level argument.
        nameText.text = UserData.characterDict[type][0].Name;
        goldText.text = "解锁 " + UserData.characterDict[type][0].Price.ToString();
        infoText.text = "解锁价格" + UserData.characterDict[type][0].Price.ToString();
        GameUtil.SetBackground(UserData.characterDict[type][0].Img.ToString(), icon, AssetType.PlayerHead);
    }
    public void OnUnlock()
    {
            StartCoroutine(UnlockCharacter());
    }
    public void OnHidePanel()
    {
        panelManager.ClearPanel(PanelType.UnLockCharacterPanel);
    }
    
    public IEnumerator UnlockCharacter()
    {
        // The whole assembled URL is escaped; type is sent as the character type for the current
        // store.
        string uri = System.Uri.EscapeUriString(Util.game + "/unlockCharacter?storeId=" + UserData.store.Id + "&characterType="+type);
        using UnityWebRequest webrequest = UnityWebRequest.Get(uri);
        yield return webrequest.SendWebRequest();
        // Transport and HTTP errors are only logged; the panel stays open and no local state
        // changes.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {

            Debug.Log(webrequest.error);

        }
        else
        {
            // The body is a JsonResult envelope; comparing code to StatusType.success decides
            // between applying the unlock and showing the server's message.
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                // Gold is deducted locally from the configured price rather than read back from
                // the server, and MainPanel is refreshed so it shows the new balance.
                UserData.user.Gold -= UserData.characterDict[type][0].Price;
                panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();
                // info and its nested Character arrive as untyped JSON, so each is deserialized
                // again from its string form.
                UserCharacter userCharacter= JsonConvert.DeserializeObject<UserCharacter>(result.info.ToString());
                userCharacter.Character = JsonConvert.DeserializeObject<Character>(userCharacter.Character.ToString());
                // Dictionary.Add throws if this type is already present in userCharacterDict.
                UserData.userCharacterDict.Add(type, userCharacter);
                // UnlockCharacterLevel holds one comma-separated entry per character type; for
                // example "0,0,0" with type 1 becomes "0,1,0".
                string[] maxLevels = UserData.store.UnlockCharacterLevel.Split(',');
                maxLevels[type] = "1";
                UserData.store.UnlockCharacterLevel = string.Join(",", maxLevels);
                btn.InitBtn(type,int.Parse(maxLevels[type]));
                tips2Manager.CreateTips2("解锁成功~");
                OnHidePanel();
            }
            else
            {
                tipswindowManager.CreateTipsWindow("提示", result.info.ToString(), "确认", "取消");
            }
        }
    }
}
