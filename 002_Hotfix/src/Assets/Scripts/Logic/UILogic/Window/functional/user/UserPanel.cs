/*
 * User profile window with four tabbed sub-panels: information, backpack, special-guest book and
 * settings. InitPanel, run from Awake, binds the widgets, fills the information text from
 * UserData.user and wires every button. Each tab handler swaps the selected and unselected button
 * images and activates only its own panel; the book tab also empties Content3 and reloads it from
 * the server through SpecialGuestList. Logout calls the server, then wipes saved credentials,
 * cached game data, spawned characters, shelves, queued commands and open panels before reopening
 * the login panel.
 */
using Hotfix;
using static Hotfix.IO;
using static Model.IO;
using Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Newtonsoft.Json;

public partial class UserPanel : MonoBehaviour
{
    public Button changebtn;
    public Image genderimage;
    public GameObject Content3;
    private void Awake()
    {
        InitPanel();
    }
    public void InitPanel()
    {
        // Lookups are by child path, so the prefab must keep these names.
        informationbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "InformationBtn");
        backpackbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackpackBtn");
        bookbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BookBtn");
        setbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "SetBtn");
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        logoutbtn = GameUtil.GetChildComponent<Button>(gameObject, "Panel4", "LogoutBtn");
        quitbtn= GameUtil.GetChildComponent<Button>(gameObject, "Panel4", "Quitbtn");
        changebtn = GameUtil.GetChildComponent<Button>(gameObject, "Panel1", "ChangeBtn");
        genderimage= GameUtil.GetChildComponent<Image>(gameObject, "Panel1", "Gender");
        nametext= GameUtil.GetChildComponent<Text>(gameObject, "Panel1", "Name");
        infotext= GameUtil.GetChildComponent<Text>(gameObject, "Panel1", "Info");
        panel1 = GameUtil.GetChildGameObject(gameObject, "Panel1");
        panel2 = GameUtil.GetChildGameObject(gameObject, "Panel2");
        panel3 = GameUtil.GetChildGameObject(gameObject, "Panel3");
        panel4 = GameUtil.GetChildGameObject(gameObject, "Panel4");

        Content3 = GameUtil.GetChildGameObject(gameObject, "Panel3","Scroll View","Viewport", "Content");
        nametext.text = UserData.user.Nick;
        // The store name line repeats the user's nick, and the store count and status lines are
        // fixed strings.
        infotext.text = "现金 "+UserData.user.Gold;
        infotext.text += "\n店铺名称 " + UserData.user.Nick;
        infotext.text += "\n店铺数量 1";
        infotext.text += "\n经营状态 良好";
        // Only the text before the first 'T' is kept, which is the date part of the timestamp.
        infotext.text += "\n注册时间 " + UserData.user.Regtime.Split('T')[0];
        // Gender true selects the first sprite, false the second.
        if (UserData.user.Gender)
        {
            GameUtil.SetBackground("女@2x", genderimage, AssetType.Alert);
        }
        else
        {
            GameUtil.SetBackground("男@2x", genderimage, AssetType.Alert);
        }
        // InitPanel is only called from Awake here, so each listener is added once.
        informationbtn.onClick.AddListener(OnInformation);
        backpackbtn.onClick.AddListener(OnBackpack);
        bookbtn.onClick.AddListener(OnBook);
        setbtn.onClick.AddListener(OnSet);
        backbtn.onClick.AddListener(OnHidePanel);
        logoutbtn.onClick.AddListener(OnLogoutBtn);
        quitbtn.onClick.AddListener(OnQuitBtn);
        changebtn.onClick.AddListener(OnChangeBtn);
    }
    public void OnInformation()
    {
        // Tabs are mutually exclusive: the chosen button gets the selected sprite and only its
        // panel stays active.
        GameUtil.SetBackground("选中@2x", informationbtn.image, AssetType.Alert);
        GameUtil.SetBackground("未选中@2x", backpackbtn.image, AssetType.Alert);
        GameUtil.SetBackground("未选中@2x", bookbtn.image, AssetType.Alert);
        GameUtil.SetBackground("未选中@2x", setbtn.image, AssetType.Alert);
        panel1.SetActive(true);
        panel2.SetActive(false);
        panel3.SetActive(false);
        panel4.SetActive(false);
    }
    public void OnBackpack()
    {
        GameUtil.SetBackground("未选中@2x", informationbtn.image, AssetType.Alert);
        GameUtil.SetBackground("选中@2x", backpackbtn.image, AssetType.Alert);
        GameUtil.SetBackground("未选中@2x", bookbtn.image, AssetType.Alert);
        GameUtil.SetBackground("未选中@2x", setbtn.image, AssetType.Alert);
        panel1.SetActive(false);
        panel2.SetActive(true);
        panel3.SetActive(false);
        panel4.SetActive(false);
    }
    public void OnBook()
    {
        GameUtil.SetBackground("未选中@2x", informationbtn.image, AssetType.Alert);
        GameUtil.SetBackground("未选中@2x", backpackbtn.image, AssetType.Alert);
        GameUtil.SetBackground("选中@2x", bookbtn.image, AssetType.Alert);
        GameUtil.SetBackground("未选中@2x", setbtn.image, AssetType.Alert);
        panel1.SetActive(false);
        panel2.SetActive(false);
        panel3.SetActive(true);
        panel4.SetActive(false);
        // Old entries are destroyed first so repeated visits to the book tab do not stack
        // duplicate rows.
        foreach (Transform child in Content3.transform)
        {
            Destroy(child.gameObject);
        }
        StartCoroutine(SpecialGuestList());
    }
    public void OnSet()
    {
        GameUtil.SetBackground("未选中@2x", informationbtn.image, AssetType.Alert);
        GameUtil.SetBackground("未选中@2x", backpackbtn.image, AssetType.Alert);
        GameUtil.SetBackground("未选中@2x", bookbtn.image, AssetType.Alert);
        GameUtil.SetBackground("选中@2x", setbtn.image, AssetType.Alert);
        panel1.SetActive(false);
        panel2.SetActive(false);
        panel3.SetActive(false);
        panel4.SetActive(true);
    }
    public void OnChangeBtn()
    {
    }
    public void OnLogoutBtn()
    {
        StartCoroutine(LoginOut());
    }
    public void OnQuitBtn()
    {
        Application.Quit();
    }
    public IEnumerator SpecialGuestList()
    {
        // Requests the special guest records for the current store.
        string uri = System.Uri.EscapeUriString(Util.game + "/specialGuestList" + "?storeId=" + UserData.store.Id);
        UnityWebRequest webrequest = UnityWebRequest.Get(uri);
        yield return webrequest.SendWebRequest();
        // Errors are only logged, leaving the book list empty.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {

            Debug.Log(webrequest.error);

        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                // info is re-deserialized as an array, and each MyCharacter again as Character,
                // because nested objects arrive untyped.
                SpecialGuestAskAnswer[] data = JsonConvert.DeserializeObject<SpecialGuestAskAnswer[]>(result.info.ToString());
                foreach (var item in data)
                {
                    item.MyCharacter= JsonConvert.DeserializeObject<Character>(item.MyCharacter.ToString());
                    // Each record gets a BookBtn prefab instance parented under Content3, filled
                    // with that record.
                    BookBtn btn= GameUtil.AddComponent<BookBtn>(assetManager.LoadGameObject("BookBtn",false,Content3.transform, true, AssetType.Font, AssetType.InputPanel));
                    btn.InitBtn(item);
                }
            }
        }
    }
    public IEnumerator LoginOut()
    {
        // The logout request carries no user parameter.
        string uri = System.Uri.EscapeUriString(Util.game + "/logout");
        using UnityWebRequest webrequest = UnityWebRequest.Get(uri);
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
                // Credentials are blanked before SaveUserData so the stored "user" entry no longer
                // holds them.
                UserData.account = string.Empty;
                UserData.password = string.Empty;
                UserData.nick = string.Empty;
                gamedataManager.SaveUserData("user");
                // After the save, in-memory session data is dropped: user and store are nulled and
                // the cached tables emptied.
                UserData.user = null;
                UserData.store = null;
                UserData.userItemDict.Clear();
                UserData.characterDict.Clear();
                UserData.itemDict.Clear();
                UserData.shelfDict.Clear();
                UserData.customerDict.Clear();
                UserData.explistList.Clear();
                UserData.storerules.Clear();
                UserData.containers.Clear();
                // Spawned characters and shelves are removed, then commands and panels, and
                // LoginPanel is opened last.
                playercharacterManager.ClearAllCustomerCharacter();
                playercharacterManager.ClearAllShopEmployeeCharacter();
                playercharacterManager.ClearAllStoreManagerCharacter();
                shelfcontainerManager.ClearAllShelfContainer();
                commandManager.ClearCommands();
                panelManager.ClearAllPanels();
                panelManager.OpenPanel(PanelType.LoginPanel);
            }
        }
    }
    public void OnHidePanel()
    {
        panelManager.ClearPanel(PanelType.UserPanel);
    }
}
