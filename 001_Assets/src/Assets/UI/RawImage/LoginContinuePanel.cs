/*
 * Runs a "continue with the saved account" login screen: it shows the stored nickname, and on
 * Login it posts the account and password already held in UserData to the game server's login
 * endpoint. On success it downloads five catalogues one after another (items, shelves, characters,
 * customers, exp list) and files each into the static collections on UserData. It then sets the
 * LoadData fields and opens the load panel aimed at the map panel. The back button erases the
 * stored credentials, saves, reopens the normal login panel and clears this one. All state is
 * shared through the static UserData and LoadData members rather than passed between methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Hotfix;

/// <summary>
/// Panel component that wires its own child buttons in Awake. Every server call runs as a coroutine
/// on this MonoBehaviour, so the downloads last only as long as this object stays active.
/// </summary>
public class LoginContinuePanel : MonoBehaviour
{
    /// <summary>
    /// Label showing the nickname. InitPanel overwrites it by child lookup, so any value set in the
    /// Inspector is replaced.
    /// </summary>
    public Text nametext;
    /// <summary>
    /// Button that starts the Login coroutine. It is reassigned in InitPanel from the child named
    /// LoginBtn.
    /// </summary>
    public Button loginbtn;
    /// <summary>
    /// Button that gives up the saved account. It is reassigned in InitPanel from the child named
    /// BackBtn.
    /// </summary>
    public Button backbtn;

    // Use this for initialization
    void Awake()
    {
        // Wiring happens in Awake, so the buttons have listeners before the first frame. The
        // nickname is read once here and is not refreshed if UserData.nick changes later.
        InitPanel();
    }

    /// <summary>
    /// Empty Unity callback; all setup is done in Awake through InitPanel.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// Finds the child controls, attaches the click handlers and fills in the nickname. Each call
    /// adds another set of listeners, so calling it twice makes one click run every handler twice.
    /// </summary>
    public void InitPanel()
    {
        // The lookups need children with these exact names under this object, since the fields are
        // used right after without any null check.
        loginbtn = GameUtil.GetChildComponent<Button>(gameObject, "LoginBtn");
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BackBtn");
        // The label is found with the two names Name and Text passed to GetChildComponent, rather
        // than with a single child name.
        nametext = GameUtil.GetChildComponent<Text>(gameObject, "Name", "Text");
        loginbtn.onClick.AddListener(OnLoginBtn);
        // The back button gets two listeners, and Unity calls them in the order they were added.
        // First the credentials are cleared and LoginPanel is opened, then this panel is cleared.
        backbtn.onClick.AddListener(OnShowLoginPanel);
        backbtn.onClick.AddListener(OnHidePanel);
        // Shows the nickname already stored in UserData. If it is null or empty the label simply
        // shows nothing.
        nametext.text = UserData.nick;
    }

    /// <summary>
    /// Click handler. It only starts the coroutine and returns, so clicking again before the
    /// request ends starts a second, parallel login.
    /// </summary>
    public void OnLoginBtn()
    {
        StartCoroutine(Login());
    }

    /// <summary>
    /// Handler for going back to the full login form. It wipes the remembered account and password
    /// before saving, so the saved data no longer holds them.
    /// </summary>
    public void OnShowLoginPanel()
    {
        // Both fields become string.Empty rather than null, and SaveUserData runs after they are
        // cleared, so the cleared values are the ones written.
        UserData.account = string.Empty;
        UserData.password = string.Empty;
        // Persists UserData under the key "user", as seen from this call.
        Hotfix.IO.gamedataManager.SaveUserData("user");
        // Opens LoginPanel. Clearing this panel is done separately by the OnHidePanel listener
        // that follows.
        Hotfix.IO.panelManager.OpenPanel(PanelType.LoginPanel);
    }

    /// <summary>
    /// 登录账号密码操作
    /// </summary>
    /// <returns></returns>
    public IEnumerator Login()
    {
        // Login takes no input from the screen. The username and password fields come straight
        // from the values UserData already holds.
        WWWForm form = new WWWForm();
        form.AddField("username", UserData.account);
        form.AddField("password", UserData.password);
        // The URL is the server base in Model.Util.game plus "/login". EscapeUriString escapes
        // characters that are not allowed in a URI but keeps the slashes and colon.
        string url = System.Uri.EscapeUriString(Model.Util.game + "/login");

        // UnityWebRequest.Post with a WWWForm sends the fields as a form-encoded body. The yield
        // that follows suspends this coroutine until the response arrives or the request fails.
        UnityWebRequest webrequest = UnityWebRequest.Post(url, form);
        //yield return 请求资源
        yield return webrequest.SendWebRequest();

        //如果网络连接失败，报错
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            // Network and HTTP errors are only logged. The player sees no window, and this
            // coroutine ends without changing any state.
            Debug.Log(webrequest.error);
        }
        else
        {
            //返回用户信息
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            // A 2xx response can still be a rejected login. The JSON body carries its own code,
            // and only StatusType.success counts as a login.
            if (result.code == (int)StatusType.success)
            {
                // Each yield return StartCoroutine waits for that download to finish before
                // starting the next, so the five requests run one at a time in this order. A
                // failure in one is only logged and does not stop the ones after it.
                yield return StartCoroutine(Items());
                yield return StartCoroutine(Shelfs());
                yield return StartCoroutine(Characters());
                yield return StartCoroutine(Customers());
                yield return StartCoroutine(Explist());
                // The sub-downloads do not report failure back here. This check on UserData is the
                // only gate that stops the flow after them, and it shows a "login failed / game
                // data read failed" window and ends the coroutine.
                if (!UserData.CatalogueLoaded())
                {
                    // User-facing text for the window, followed by the labels of its confirm and
                    // cancel buttons.
                    Model.IO.tipswindowManager.CreateTipsWindow("登录失败", "游戏数据读取失败", "确认", "取消");
                    yield break;
                }
                //解析json数据
                UserData.user = JsonConvert.DeserializeObject<User>(result.info.ToString());
                // LoadData is filled in before LoadPanel is opened, so it is already set when that
                // panel opens: load id 2, MapPanel to open and this panel to clear.
                LoadData.loadid = 2;
                LoadData.open.Add(PanelType.MapPanel);
                LoadData.clear.Add(PanelType.LoginContinuePanel);
                LoadData.bloadpanel = true;
                // After this, moving on is left to LoadPanel. This panel is not cleared here but
                // added to LoadData.clear.
                Hotfix.IO.panelManager.OpenPanel(PanelType.LoadPanel);
            }
            else
            {
                //登录失败，弹出提示窗口
                if (result.info != null)
                {
                    // The server's info field is shown as the message. If info is null no window
                    // appears, and a failed login then gives no feedback.
                    Model.IO.tipswindowManager.CreateTipsWindow("登录失败", result.info.ToString(), "确认", "取消");
                }
            }
        }
    }

    /// <summary>
    /// Downloads the item catalogue and files it into UserData.itemDict as a two-level index,
    /// BigType then MainType, with a list of items at each slot.
    /// </summary>
    public IEnumerator Items()
    {
        // Same base URL as login with "/items". This request is a GET with no parameters, so it
        // does not send the account.
        string url = System.Uri.EscapeUriString(Model.Util.game + "/items");
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            // A request error or a non-success code leaves itemDict untouched. The later
            // UserData.CatalogueLoaded check in Login is what notices the gap.
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                // The info payload is re-serialised with ToString and then parsed again as an Item
                // array.
                Item[] items = JsonConvert.DeserializeObject<Item[]>(result.info.ToString());
                // Six inner dictionaries are built, one for each BigType from 1 to 6. Each is
                // filled ahead of time with empty lists for MainType 0 to 8, so every one of the
                // 54 slots exists even when no item lands in it.
                Dictionary<int, List<Item>> dict1 = new Dictionary<int, List<Item>>();
                dict1.Add(0, new List<Item>());
                dict1.Add(1, new List<Item>());
                dict1.Add(2, new List<Item>());
                dict1.Add(3, new List<Item>());
                dict1.Add(4, new List<Item>());
                dict1.Add(5, new List<Item>());
                dict1.Add(6, new List<Item>());
                dict1.Add(7, new List<Item>());
                dict1.Add(8, new List<Item>());
                Dictionary<int, List<Item>> dict2 = new Dictionary<int, List<Item>>();
                dict2.Add(0, new List<Item>());
                dict2.Add(1, new List<Item>());
                dict2.Add(2, new List<Item>());
                dict2.Add(3, new List<Item>());
                dict2.Add(4, new List<Item>());
                dict2.Add(5, new List<Item>());
                dict2.Add(6, new List<Item>());
                dict2.Add(7, new List<Item>());
                dict2.Add(8, new List<Item>());
                Dictionary<int, List<Item>> dict3 = new Dictionary<int, List<Item>>();
                dict3.Add(0, new List<Item>());
                dict3.Add(1, new List<Item>());
                dict3.Add(2, new List<Item>());
                dict3.Add(3, new List<Item>());
                dict3.Add(4, new List<Item>());
                dict3.Add(5, new List<Item>());
                dict3.Add(6, new List<Item>());
                dict3.Add(7, new List<Item>());
                dict3.Add(8, new List<Item>());
                Dictionary<int, List<Item>> dict4 = new Dictionary<int, List<Item>>();
                dict4.Add(0, new List<Item>());
                dict4.Add(1, new List<Item>());
                dict4.Add(2, new List<Item>());
                dict4.Add(3, new List<Item>());
                dict4.Add(4, new List<Item>());
                dict4.Add(5, new List<Item>());
                dict4.Add(6, new List<Item>());
                dict4.Add(7, new List<Item>());
                dict4.Add(8, new List<Item>());
                Dictionary<int, List<Item>> dict5 = new Dictionary<int, List<Item>>();
                dict5.Add(0, new List<Item>());
                dict5.Add(1, new List<Item>());
                dict5.Add(2, new List<Item>());
                dict5.Add(3, new List<Item>());
                dict5.Add(4, new List<Item>());
                dict5.Add(5, new List<Item>());
                dict5.Add(6, new List<Item>());
                dict5.Add(7, new List<Item>());
                dict5.Add(8, new List<Item>());
                Dictionary<int, List<Item>> dict6 = new Dictionary<int, List<Item>>();
                dict6.Add(0, new List<Item>());
                dict6.Add(1, new List<Item>());
                dict6.Add(2, new List<Item>());
                dict6.Add(3, new List<Item>());
                dict6.Add(4, new List<Item>());
                dict6.Add(5, new List<Item>());
                dict6.Add(6, new List<Item>());
                dict6.Add(7, new List<Item>());
                dict6.Add(8, new List<Item>());
                // Routing example: an item with BigType 3 and MainType 5 goes to dict3[5], which
                // is later reached as itemDict[3][5]. Items are added in the order the server sent
                // them.
                foreach (var item in items)
                {
                    // BigType values outside 1–6, and MainType values outside 0–8 in the inner
                    // switches, reach a default that does nothing. Such items are dropped without
                    // any log.
                    switch (item.BigType)
                    {
                        case 1:
                            switch (item.MainType)
                            {
                                case 0:
                                    dict1[0].Add(item); break;
                                case 1:
                                    dict1[1].Add(item); break;
                                case 2:
                                    dict1[2].Add(item); break;
                                case 3:
                                    dict1[3].Add(item); break;
                                case 4:
                                    dict1[4].Add(item); break;
                                case 5:
                                    dict1[5].Add(item); break;
                                case 6:
                                    dict1[6].Add(item); break;
                                case 7:
                                    dict1[7].Add(item); break;
                                case 8:
                                    dict1[8].Add(item); break;
                                default: break;
                            }
                            break;
                        case 2:
                            switch (item.MainType)
                            {
                                case 0:
                                    dict2[0].Add(item); break;
                                case 1:
                                    dict2[1].Add(item); break;
                                case 2:
                                    dict2[2].Add(item); break;
                                case 3:
                                    dict2[3].Add(item); break;
                                case 4:
                                    dict2[4].Add(item); break;
                                case 5:
                                    dict2[5].Add(item); break;
                                case 6:
                                    dict2[6].Add(item); break;
                                case 7:
                                    dict2[7].Add(item); break;
                                case 8:
                                    dict2[8].Add(item); break;
                                default: break;
                            }
                            break;
                        case 3:
                            switch (item.MainType)
                            {
                                case 0:
                                    dict3[0].Add(item); break;
                                case 1:
                                    dict3[1].Add(item); break;
                                case 2:
                                    dict3[2].Add(item); break;
                                case 3:
                                    dict3[3].Add(item); break;
                                case 4:
                                    dict3[4].Add(item); break;
                                case 5:
                                    dict3[5].Add(item); break;
                                case 6:
                                    dict3[6].Add(item); break;
                                case 7:
                                    dict3[7].Add(item); break;
                                case 8:
                                    dict3[8].Add(item); break;
                                default: break;
                            }
                            break;
                        case 4:
                            switch (item.MainType)
                            {
                                case 0:
                                    dict4[0].Add(item); break;
                                case 1:
                                    dict4[1].Add(item); break;
                                case 2:
                                    dict4[2].Add(item); break;
                                case 3:
                                    dict4[3].Add(item); break;
                                case 4:
                                    dict4[4].Add(item); break;
                                case 5:
                                    dict4[5].Add(item); break;
                                case 6:
                                    dict4[6].Add(item); break;
                                case 7:
                                    dict4[7].Add(item); break;
                                case 8:
                                    dict4[8].Add(item); break;
                                default: break;
                            }
                            break;
                        case 5:
                            switch (item.MainType)
                            {
                                case 0:
                                    dict5[0].Add(item); break;
                                case 1:
                                    dict5[1].Add(item); break;
                                case 2:
                                    dict5[2].Add(item); break;
                                case 3:
                                    dict5[3].Add(item); break;
                                case 4:
                                    dict5[4].Add(item); break;
                                case 5:
                                    dict5[5].Add(item); break;
                                case 6:
                                    dict5[6].Add(item); break;
                                case 7:
                                    dict5[7].Add(item); break;
                                case 8:
                                    dict5[8].Add(item); break;
                                default: break;
                            }
                            break;
                        case 6:
                            switch (item.MainType)
                            {
                                case 0:
                                    dict6[0].Add(item); break;
                                case 1:
                                    dict6[1].Add(item); break;
                                case 2:
                                    dict6[2].Add(item); break;
                                case 3:
                                    dict6[3].Add(item); break;
                                case 4:
                                    dict6[4].Add(item); break;
                                case 5:
                                    dict6[5].Add(item); break;
                                case 6:
                                    dict6[6].Add(item); break;
                                case 7:
                                    dict6[7].Add(item); break;
                                case 8:
                                    dict6[8].Add(item); break;
                                default: break;
                            }
                            break;
                        // The outer default drops items whose BigType is outside 1 to 6.
                        default:
                            break;
                    }
                }
                // Dictionary.Add throws if a key is already present. Keys 1–6 must therefore be
                // absent from itemDict when this runs, for example on a second login in the same
                // session unless something else empties it. All six are added even when every
                // inner list is empty.
                UserData.itemDict.Add(1, dict1);
                UserData.itemDict.Add(2, dict2);
                UserData.itemDict.Add(3, dict3);
                UserData.itemDict.Add(4, dict4);
                UserData.itemDict.Add(5, dict5);
                UserData.itemDict.Add(6, dict6);
            }
        }
    }

    /// <summary>
    /// Same pattern as Items, for shelves: GET "/shelfs" and file each shelf into
    /// UserData.shelfDict by BigType 1–6, then MainType 0–8.
    /// </summary>
    public IEnumerator Shelfs()
    {
        string url = System.Uri.EscapeUriString(Model.Util.game + "/shelfs");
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
                // Parsed from the re-serialised info payload, as in Items. A request error or
                // non-success code leaves shelfDict unchanged.
                Shelf[] shelfs = JsonConvert.DeserializeObject<Shelf[]>(result.info.ToString());
                Dictionary<int, List<Shelf>> dict1 = new Dictionary<int, List<Shelf>>();
                dict1.Add(0, new List<Shelf>());
                dict1.Add(1, new List<Shelf>());
                dict1.Add(2, new List<Shelf>());
                dict1.Add(3, new List<Shelf>());
                dict1.Add(4, new List<Shelf>());
                dict1.Add(5, new List<Shelf>());
                dict1.Add(6, new List<Shelf>());
                dict1.Add(7, new List<Shelf>());
                dict1.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> dict2 = new Dictionary<int, List<Shelf>>();
                dict2.Add(0, new List<Shelf>());
                dict2.Add(1, new List<Shelf>());
                dict2.Add(2, new List<Shelf>());
                dict2.Add(3, new List<Shelf>());
                dict2.Add(4, new List<Shelf>());
                dict2.Add(5, new List<Shelf>());
                dict2.Add(6, new List<Shelf>());
                dict2.Add(7, new List<Shelf>());
                dict2.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> dict3 = new Dictionary<int, List<Shelf>>();
                dict3.Add(0, new List<Shelf>());
                dict3.Add(1, new List<Shelf>());
                dict3.Add(2, new List<Shelf>());
                dict3.Add(3, new List<Shelf>());
                dict3.Add(4, new List<Shelf>());
                dict3.Add(5, new List<Shelf>());
                dict3.Add(6, new List<Shelf>());
                dict3.Add(7, new List<Shelf>());
                dict3.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> dict4 = new Dictionary<int, List<Shelf>>();
                dict4.Add(0, new List<Shelf>());
                dict4.Add(1, new List<Shelf>());
                dict4.Add(2, new List<Shelf>());
                dict4.Add(3, new List<Shelf>());
                dict4.Add(4, new List<Shelf>());
                dict4.Add(5, new List<Shelf>());
                dict4.Add(6, new List<Shelf>());
                dict4.Add(7, new List<Shelf>());
                dict4.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> dict5 = new Dictionary<int, List<Shelf>>();
                dict5.Add(0, new List<Shelf>());
                dict5.Add(1, new List<Shelf>());
                dict5.Add(2, new List<Shelf>());
                dict5.Add(3, new List<Shelf>());
                dict5.Add(4, new List<Shelf>());
                dict5.Add(5, new List<Shelf>());
                dict5.Add(6, new List<Shelf>());
                dict5.Add(7, new List<Shelf>());
                dict5.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> dict6 = new Dictionary<int, List<Shelf>>();
                dict6.Add(0, new List<Shelf>());
                dict6.Add(1, new List<Shelf>());
                dict6.Add(2, new List<Shelf>());
                dict6.Add(3, new List<Shelf>());
                dict6.Add(4, new List<Shelf>());
                dict6.Add(5, new List<Shelf>());
                dict6.Add(6, new List<Shelf>());
                dict6.Add(7, new List<Shelf>());
                dict6.Add(8, new List<Shelf>());
                // Example: a shelf with BigType 1 and MainType 0 goes to dict1[0], so it is later
                // reached as shelfDict[1][0]. Shelves outside the 1–6 by 0–8 grid are dropped by
                // the default branches.
                foreach (var shelf in shelfs)
                {
                    switch (shelf.BigType)
                    {
                        case 1:
                            switch (shelf.MainType)
                            {
                                case 0:
                                    dict1[0].Add(shelf); break;
                                case 1:
                                    dict1[1].Add(shelf); break;
                                case 2:
                                    dict1[2].Add(shelf); break;
                                case 3:
                                    dict1[3].Add(shelf); break;
                                case 4:
                                    dict1[4].Add(shelf); break;
                                case 5:
                                    dict1[5].Add(shelf); break;
                                case 6:
                                    dict1[6].Add(shelf); break;
                                case 7:
                                    dict1[7].Add(shelf); break;
                                case 8:
                                    dict1[8].Add(shelf); break;
                                default: break;
                            }
                            break;
                        case 2:
                            switch (shelf.MainType)
                            {
                                case 0:
                                    dict2[0].Add(shelf); break;
                                case 1:
                                    dict2[1].Add(shelf); break;
                                case 2:
                                    dict2[2].Add(shelf); break;
                                case 3:
                                    dict2[3].Add(shelf); break;
                                case 4:
                                    dict2[4].Add(shelf); break;
                                case 5:
                                    dict2[5].Add(shelf); break;
                                case 6:
                                    dict2[6].Add(shelf); break;
                                case 7:
                                    dict2[7].Add(shelf); break;
                                case 8:
                                    dict2[8].Add(shelf); break;
                                default: break;
                            }
                            break;
                        case 3:
                            switch (shelf.MainType)
                            {
                                case 0:
                                    dict3[0].Add(shelf); break;
                                case 1:
                                    dict3[1].Add(shelf); break;
                                case 2:
                                    dict3[2].Add(shelf); break;
                                case 3:
                                    dict3[3].Add(shelf); break;
                                case 4:
                                    dict3[4].Add(shelf); break;
                                case 5:
                                    dict3[5].Add(shelf); break;
                                case 6:
                                    dict3[6].Add(shelf); break;
                                case 7:
                                    dict3[7].Add(shelf); break;
                                case 8:
                                    dict3[8].Add(shelf); break;
                                default: break;
                            }
                            break;
                        case 4:
                            switch (shelf.MainType)
                            {
                                case 0:
                                    dict4[0].Add(shelf); break;
                                case 1:
                                    dict4[1].Add(shelf); break;
                                case 2:
                                    dict4[2].Add(shelf); break;
                                case 3:
                                    dict4[3].Add(shelf); break;
                                case 4:
                                    dict4[4].Add(shelf); break;
                                case 5:
                                    dict4[5].Add(shelf); break;
                                case 6:
                                    dict4[6].Add(shelf); break;
                                case 7:
                                    dict4[7].Add(shelf); break;
                                case 8:
                                    dict4[8].Add(shelf); break;
                                default: break;
                            }
                            break;
                        case 5:
                            switch (shelf.MainType)
                            {
                                case 0:
                                    dict5[0].Add(shelf); break;
                                case 1:
                                    dict5[1].Add(shelf); break;
                                case 2:
                                    dict5[2].Add(shelf); break;
                                case 3:
                                    dict5[3].Add(shelf); break;
                                case 4:
                                    dict5[4].Add(shelf); break;
                                case 5:
                                    dict5[5].Add(shelf); break;
                                case 6:
                                    dict5[6].Add(shelf); break;
                                case 7:
                                    dict5[7].Add(shelf); break;
                                case 8:
                                    dict5[8].Add(shelf); break;
                                default: break;
                            }
                            break;
                        case 6:
                            switch (shelf.MainType)
                            {
                                case 0:
                                    dict6[0].Add(shelf); break;
                                case 1:
                                    dict6[1].Add(shelf); break;
                                case 2:
                                    dict6[2].Add(shelf); break;
                                case 3:
                                    dict6[3].Add(shelf); break;
                                case 4:
                                    dict6[4].Add(shelf); break;
                                case 5:
                                    dict6[5].Add(shelf); break;
                                case 6:
                                    dict6[6].Add(shelf); break;
                                case 7:
                                    dict6[7].Add(shelf); break;
                                case 8:
                                    dict6[8].Add(shelf); break;
                                default: break;
                            }
                            break;
                        default:
                            break;
                    }
                }
                // The six Add calls throw if any key from 1 to 6 is already in shelfDict. All six
                // are added even when their lists are empty.
                UserData.shelfDict.Add(1, dict1);
                UserData.shelfDict.Add(2, dict2);
                UserData.shelfDict.Add(3, dict3);
                UserData.shelfDict.Add(4, dict4);
                UserData.shelfDict.Add(5, dict5);
                UserData.shelfDict.Add(6, dict6);
            }
        }
    }

    /// <summary>
    /// Downloads the character catalogue from "/characters" and splits it by CharacterType into
    /// three arrays in UserData.characterDict.
    /// </summary>
    public IEnumerator Characters()
    {
        string url = System.Uri.EscapeUriString(Model.Util.game + "/characters");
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
                // Characters are parsed from the re-serialised info payload. A request error or
                // non-success code leaves characterDict unchanged.
                Character[] characters = JsonConvert.DeserializeObject<Character[]>(result.info.ToString());
                List<Character> characterList1 = new List<Character>();
                List<Character> characterList2 = new List<Character>();
                List<Character> characterList3 = new List<Character>();
                foreach (var character in characters)
                {
                    // Only CharacterType 0, 1 and 2 are kept. Any other value hits the default and
                    // is dropped, and within each type the server order is kept.
                    switch (character.CharacterType)
                    {
                        case 0:
                            characterList1.Add(character);
                            break;
                        case 1:
                            characterList2.Add(character);
                            break;
                        case 2:
                            characterList3.Add(character);
                            break;
                        default:
                            break;
                    }
                }
                // Keys 0–2 are always added on success, each with a possibly empty array made by
                // ToArray. Add throws if a key is already present.
                UserData.characterDict.Add(0, characterList1.ToArray());
                UserData.characterDict.Add(1, characterList2.ToArray());
                UserData.characterDict.Add(2, characterList3.ToArray());
            }
        }
    }

    /// <summary>
    /// Downloads the customer list from "/customers" and indexes it in UserData.customerDict by
    /// each customer's UnLockLevel.
    /// </summary>
    public IEnumerator Customers()
    {
        string url = System.Uri.EscapeUriString(Model.Util.game + "/customers");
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
                // Customers are parsed from the re-serialised info payload. On a request error or
                // non-success code, nothing is added.
                Customer[] customers = JsonConvert.DeserializeObject<Customer[]>(result.info.ToString());
                foreach (var customer in customers)
                {
                    // The key is UnLockLevel, so customerDict can hold only one customer per
                    // level. A second customer with the same level, or a level already in the
                    // dictionary, makes Add throw partway through the loop and leaves the
                    // customers before it added.
                    UserData.customerDict.Add(customer.UnLockLevel, customer);
                }
            }
        }
    }
    
    /// <summary>
    /// Downloads the exp list from "/explist" and appends it to UserData.explistList.
    /// </summary>
    public IEnumerator Explist()
    {
        string url = System.Uri.EscapeUriString(Model.Util.game + "/explist");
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
                // The exp list is parsed from the re-serialised info payload into Explist objects,
                // which have the same name as this coroutine method.
                Explist[] explist = JsonConvert.DeserializeObject<Explist[]>(result.info.ToString());
                // AddRange appends to whatever the list already holds, keeping the server order.
                // Unlike the dictionary fills, repeating this adds duplicate entries instead of
                // throwing.
                UserData.explistList.AddRange(explist);
            }
        }
    }

    /// <summary>
    /// Second listener on the back button. It runs after OnShowLoginPanel, so LoginPanel is already
    /// open when this panel is cleared.
    /// </summary>
    public void OnHidePanel()
    {
        // The panel manager is asked to clear this panel by its type. The same type is passed to
        // LoadData.clear on a successful login.
        Hotfix.IO.panelManager.ClearPanel(PanelType.LoginContinuePanel);
    }
}
