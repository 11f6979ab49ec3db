/*
 * Drives the login screen. Awake finds the account and password fields and the two buttons under
 * this GameObject, wires their clicks, and goes straight to the continue panel when saved
 * credentials exist. A login click starts the Login coroutine, which posts the form to Util.game +
 * "/login". On success it fetches five catalogues one after another into static UserData
 * collections, then chooses the next panel. Every request has the same shape: build an escaped
 * URL, wait on SendWebRequest, log transport or HTTP errors, or else parse a JsonResult and act
 * only when its code equals StatusType.success.
 */
using Model;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using GameUtil = Hotfix.GameUtil;
using IO = Hotfix.IO;

///<summary>
///登录框
///</summary>
public class LoginPanel : MonoBehaviour
{
    /// <summary>
    /// 账号
    /// </summary>
    public InputField username;

    /// <summary>
    /// 密码
    /// </summary>
    public InputField password;

    /// <summary>
    /// 登录按钮
    /// </summary>
    public Button loginbtn;

    /// <summary>
    /// 注册按钮
    /// </summary>
    public Button registeredbtn;

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        // InitPanel runs from Awake, so the lookups, the listeners and the saved-credential check
        // are done as soon as the panel comes alive, before Start or any click.
        InitPanel();
    }

    private void Start()
    {
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitPanel()
    {
        // Each reference is found by child name through GameUtil.GetChildComponent, so renaming
        // Account, Password, LoginBtn or RegisteredBtn in the panel's hierarchy means changing
        // these strings too.
        username = GameUtil.GetChildComponent<InputField>(gameObject, "Account");

        password = GameUtil.GetChildComponent<InputField>(gameObject, "Password");

        loginbtn = GameUtil.GetChildComponent<Button>(gameObject, "LoginBtn");
        // The listener reads the two input texts at click time, not here, so whatever the user
        // typed after Awake is what gets sent.
        loginbtn.onClick.AddListener(OnLoginBtn);

        registeredbtn = GameUtil.GetChildComponent<Button>(gameObject, "RegisteredBtn");
        // UnityEvent listeners run in the order they were added, so a register click first clears
        // this panel and then opens the registration panel.
        registeredbtn.onClick.AddListener(OnHidePanel);
        registeredbtn.onClick.AddListener(OnShowRegisteredPanel);

        // Fills UserData from the saved entry under the key "user". The check below reads UserData
        // right after this call, so only values that are already stored when the call returns
        // count.
        IO.gamedataManager.GetUserData("user");
        // Both the account and the password must be non-empty. If either is missing the login form
        // stays up. If both exist the continue panel is opened first and only then is this panel
        // cleared.
        if(string.IsNullOrEmpty(UserData.account) == false && string.IsNullOrEmpty(UserData.password) == false)
        {
            OnShowLoginContinuePanel();
            OnHidePanel();
        }
    }

    /// <summary>
    /// 登录按钮
    /// </summary>
    public void OnLoginBtn()
    {
        // The two texts are captured once, when the coroutine starts. The coroutine belongs to
        // this MonoBehaviour, so destroying or deactivating this GameObject mid-request stops it.
        StartCoroutine(Login(username.text,password.text));
    }

    /// <summary>
    /// Opens the panel shown when stored credentials are found. InitPanel calls it before hiding
    /// this panel.
    /// </summary>
    public void OnShowLoginContinuePanel()
    {
        IO.panelManager.OpenPanel(PanelType.LoginContinuePanel);
    }

    /// <summary>
    /// This is the second listener on the register button. It runs after OnHidePanel has cleared
    /// this panel.
    /// </summary>
    public void OnShowRegisteredPanel()
    {
        IO.panelManager.OpenPanel(PanelType.RegisteredPanel);
    }

    /// <summary>
    /// Login calls this when the user returned by the server has an empty Nick.
    /// </summary>
    public void OnShowCreateUserPanel()
    {
        IO.panelManager.OpenPanel(PanelType.CreateUserPanel);
    }

    /// <summary>
    /// Sends a GET to Util.game + "/DB". A network or HTTP failure is only logged. A parsed reply
    /// is checked against StatusType.success.
    /// </summary>
    public IEnumerator Clear()
    {
        // EscapeUriString percent-encodes characters such as spaces in the joined base address and
        // path, and leaves reserved characters like / and : untouched.
        string url = System.Uri.EscapeUriString(Util.game + "/DB");
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        // Yielding the SendWebRequest operation suspends the coroutine until the response or the
        // error arrives.
        yield return webrequest.SendWebRequest();
        // isNetworkError covers transport failures and isHttpError covers error status codes.
        // Either one ends the method after logging, and nothing is stored.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {

            // The body has to be a JsonResult envelope. A body that is not JSON makes
            // DeserializeObject throw, which ends the coroutine.
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

            if (result.code == (int)StatusType.success)
            {
            }
        }
    }

    /// <summary>
    /// Posts the credentials as form fields. On success it loads every catalogue before it touches
    /// UserData.account, so a failed catalogue check leaves the previous account values as they
    /// were.
    /// </summary>
    public IEnumerator Login(string username,string password)
    {
        // WWWForm sends the two fields form-encoded in the POST body, under the names username and
        // password.
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("password", password);
        // The login address is the shared base Util.game followed by "/login". The catalogue
        // coroutines build their addresses from the same base.
        string url = System.Uri.EscapeUriString(Util.game + "/login");
        UnityWebRequest webrequest = UnityWebRequest.Post(url, form);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {

            // result.code is compared with the integer value of StatusType.success. Any other code
            // counts as a refusal, and result.info is then shown as the message.
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

            if(result.code == (int)StatusType.success)
            {
                // Each catalogue coroutine is yielded in turn, so a request starts only after the
                // previous one has finished. Their failures are only logged, and CatalogueLoaded
                // below is the one check that decides whether login goes on.
                yield return StartCoroutine(Items());
                yield return StartCoroutine(Shelfs());
                yield return StartCoroutine(Characters());
                yield return StartCoroutine(Customers());
                yield return StartCoroutine(Explist());
                // If the catalogue check fails, a tips window titled 登录失败 with null as its last
                // argument is shown and the coroutine stops. The user stays on this panel and no
                // credentials are stored.
                if (!UserData.CatalogueLoaded())
                {
                    Model.IO.tipswindowManager.CreateTipsWindow("登录失败", "游戏数据读取失败", "确认", "取消", null);
                    yield break;
                }

                // Credentials are stored only after the catalogues pass the check, using the
                // values captured when the button was clicked.
                UserData.account = username;
                UserData.password = password;
                // result.info is turned back into JSON text with ToString and parsed a second
                // time, this time as a User.
                User user = JsonConvert.DeserializeObject<User>(result.info.ToString());
                UserData.user = user;
                // An empty or missing Nick sends the account to the create-user panel and clears
                // this panel. User data is not saved on this branch.
                if (string.IsNullOrEmpty(UserData.user.Nick) == true)
                {
                    OnShowCreateUserPanel();
                    OnHidePanel();
                }
                else
                {
                    // Only an account that has a nick is saved under "user" and moved on. The
                    // LoadData fields are set before LoadPanel opens, because LoadPanel reads
                    // bloadpanel while it initialises. open and clear are appended to, not
                    // replaced, so entries from earlier calls remain.
                    IO.gamedataManager.SaveUserData("user");
                    LoadData.loadid = 2;
                    LoadData.open.Add(PanelType.MapPanel);
                    LoadData.clear.Add(PanelType.LoginPanel);
                    LoadData.bloadpanel = true;
                    IO.panelManager.OpenPanel(PanelType.LoadPanel);
                }
            }
            else
            {
                // A refused login shows the server's info text in a tips window, and the form
                // stays so the user can try again.
                Model.IO.tipswindowManager.CreateTipsWindow("登录失败", result.info.ToString(), "确认", "取消", null);
            }
        }
    }

    /// <summary>
    /// Downloads the item catalogue and files each item under its BigType (1 to 6) and then its
    /// MainType (0 to 8), so it can be read as UserData.itemDict[BigType][MainType].
    /// </summary>
    public IEnumerator Items()
    {
        string url = System.Uri.EscapeUriString(Util.game + "/items");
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
                // result.info holds the item array. It is turned back into text and parsed again
                // as Item[].
                Item[] items = JsonConvert.DeserializeObject<Item[]>(result.info.ToString());
                // Six inner dictionaries, one per BigType, are built up front with keys 0 to 8.
                // Every bucket therefore exists, possibly empty, even when the server sends no
                // item of that kind.
                Dictionary<int, List<Item>> itemDict1 = new Dictionary<int, List<Item>>();
                itemDict1.Add(0, new List<Item>());
                itemDict1.Add(1, new List<Item>());
                itemDict1.Add(2, new List<Item>());
                itemDict1.Add(3, new List<Item>());
                itemDict1.Add(4, new List<Item>());
                itemDict1.Add(5, new List<Item>());
                itemDict1.Add(6, new List<Item>());
                itemDict1.Add(7, new List<Item>());
                itemDict1.Add(8, new List<Item>());

                Dictionary<int, List<Item>> itemDict2 = new Dictionary<int, List<Item>>();
                itemDict2.Add(0, new List<Item>());
                itemDict2.Add(1, new List<Item>());
                itemDict2.Add(2, new List<Item>());
                itemDict2.Add(3, new List<Item>());
                itemDict2.Add(4, new List<Item>());
                itemDict2.Add(5, new List<Item>());
                itemDict2.Add(6, new List<Item>());
                itemDict2.Add(7, new List<Item>());
                itemDict2.Add(8, new List<Item>());

                Dictionary<int, List<Item>> itemDict3 = new Dictionary<int, List<Item>>();
                itemDict3.Add(0, new List<Item>());
                itemDict3.Add(1, new List<Item>());
                itemDict3.Add(2, new List<Item>());
                itemDict3.Add(3, new List<Item>());
                itemDict3.Add(4, new List<Item>());
                itemDict3.Add(5, new List<Item>());
                itemDict3.Add(6, new List<Item>());
                itemDict3.Add(7, new List<Item>());
                itemDict3.Add(8, new List<Item>());

                Dictionary<int, List<Item>> itemDict4 = new Dictionary<int, List<Item>>();
                itemDict4.Add(0, new List<Item>());
                itemDict4.Add(1, new List<Item>());
                itemDict4.Add(2, new List<Item>());
                itemDict4.Add(3, new List<Item>());
                itemDict4.Add(4, new List<Item>());
                itemDict4.Add(5, new List<Item>());
                itemDict4.Add(6, new List<Item>());
                itemDict4.Add(7, new List<Item>());
                itemDict4.Add(8, new List<Item>());

                Dictionary<int, List<Item>> itemDict5 = new Dictionary<int, List<Item>>();
                itemDict5.Add(0, new List<Item>());
                itemDict5.Add(1, new List<Item>());
                itemDict5.Add(2, new List<Item>());
                itemDict5.Add(3, new List<Item>());
                itemDict5.Add(4, new List<Item>());
                itemDict5.Add(5, new List<Item>());
                itemDict5.Add(6, new List<Item>());
                itemDict5.Add(7, new List<Item>());
                itemDict5.Add(8, new List<Item>());

                Dictionary<int, List<Item>> itemDict6 = new Dictionary<int, List<Item>>();
                itemDict6.Add(0, new List<Item>());
                itemDict6.Add(1, new List<Item>());
                itemDict6.Add(2, new List<Item>());
                itemDict6.Add(3, new List<Item>());
                itemDict6.Add(4, new List<Item>());
                itemDict6.Add(5, new List<Item>());
                itemDict6.Add(6, new List<Item>());
                itemDict6.Add(7, new List<Item>());
                itemDict6.Add(8, new List<Item>());
                // Worked example: an item with BigType 3 and MainType 5 goes into itemDict3[5] and
                // is later reached as UserData.itemDict[3][5]. An item whose BigType is outside 1
                // to 6, or whose MainType is outside 0 to 8, matches no case and is not stored.
                foreach (Item item in items)
                {
                    switch (item.BigType)
                    {
                        case 1:
                            switch (item.MainType)
                            {
                                case 0:
                                    itemDict1[0].Add(item);
                                    break;
                                case 1:
                                    itemDict1[1].Add(item);
                                    break;
                                case 2:
                                    itemDict1[2].Add(item);
                                    break;
                                case 3:
                                    itemDict1[3].Add(item);
                                    break;
                                case 4:
                                    itemDict1[4].Add(item);
                                    break;
                                case 5:
                                    itemDict1[5].Add(item);
                                    break;
                                case 6:
                                    itemDict1[6].Add(item);
                                    break;
                                case 7:
                                    itemDict1[7].Add(item);
                                    break;
                                case 8:
                                    itemDict1[8].Add(item);
                                    break;
                            }
                            break;
                        case 2:
                            switch (item.MainType)
                            {
                                case 0:
                                    itemDict2[0].Add(item);
                                    break;
                                case 1:
                                    itemDict2[1].Add(item);
                                    break;
                                case 2:
                                    itemDict2[2].Add(item);
                                    break;
                                case 3:
                                    itemDict2[3].Add(item);
                                    break;
                                case 4:
                                    itemDict2[4].Add(item);
                                    break;
                                case 5:
                                    itemDict2[5].Add(item);
                                    break;
                                case 6:
                                    itemDict2[6].Add(item);
                                    break;
                                case 7:
                                    itemDict2[7].Add(item);
                                    break;
                                case 8:
                                    itemDict2[8].Add(item);
                                    break;
                            }
                            break;
                        case 3:
                            switch (item.MainType)
                            {
                                case 0:
                                    itemDict3[0].Add(item);
                                    break;
                                case 1:
                                    itemDict3[1].Add(item);
                                    break;
                                case 2:
                                    itemDict3[2].Add(item);
                                    break;
                                case 3:
                                    itemDict3[3].Add(item);
                                    break;
                                case 4:
                                    itemDict3[4].Add(item);
                                    break;
                                case 5:
                                    itemDict3[5].Add(item);
                                    break;
                                case 6:
                                    itemDict3[6].Add(item);
                                    break;
                                case 7:
                                    itemDict3[7].Add(item);
                                    break;
                                case 8:
                                    itemDict3[8].Add(item);
                                    break;
                            }
                            break;
                        case 4:
                            switch (item.MainType)
                            {
                                case 0:
                                    itemDict4[0].Add(item);
                                    break;
                                case 1:
                                    itemDict4[1].Add(item);
                                    break;
                                case 2:
                                    itemDict4[2].Add(item);
                                    break;
                                case 3:
                                    itemDict4[3].Add(item);
                                    break;
                                case 4:
                                    itemDict4[4].Add(item);
                                    break;
                                case 5:
                                    itemDict4[5].Add(item);
                                    break;
                                case 6:
                                    itemDict4[6].Add(item);
                                    break;
                                case 7:
                                    itemDict4[7].Add(item);
                                    break;
                                case 8:
                                    itemDict4[8].Add(item);
                                    break;
                            }
                            break;
                        case 5:
                            switch (item.MainType)
                            {
                                case 0:
                                    itemDict5[0].Add(item);
                                    break;
                                case 1:
                                    itemDict5[1].Add(item);
                                    break;
                                case 2:
                                    itemDict5[2].Add(item);
                                    break;
                                case 3:
                                    itemDict5[3].Add(item);
                                    break;
                                case 4:
                                    itemDict5[4].Add(item);
                                    break;
                                case 5:
                                    itemDict5[5].Add(item);
                                    break;
                                case 6:
                                    itemDict5[6].Add(item);
                                    break;
                                case 7:
                                    itemDict5[7].Add(item);
                                    break;
                                case 8:
                                    itemDict5[8].Add(item);
                                    break;
                            }
                            break;
                        case 6:
                            switch (item.MainType)
                            {
                                case 0:
                                    itemDict6[0].Add(item);
                                    break;
                                case 1:
                                    itemDict6[1].Add(item);
                                    break;
                                case 2:
                                    itemDict6[2].Add(item);
                                    break;
                                case 3:
                                    itemDict6[3].Add(item);
                                    break;
                                case 4:
                                    itemDict6[4].Add(item);
                                    break;
                                case 5:
                                    itemDict6[5].Add(item);
                                    break;
                                case 6:
                                    itemDict6[6].Add(item);
                                    break;
                                case 7:
                                    itemDict6[7].Add(item);
                                    break;
                                case 8:
                                    itemDict6[8].Add(item);
                                    break;
                            }
                            break;
                    }
                }
                // The outer keys 1 to 6 match BigType. Dictionary.Add throws ArgumentException if
                // UserData.itemDict already holds one of these keys.
                UserData.itemDict.Add(1,itemDict1);
                UserData.itemDict.Add(2, itemDict2);
                UserData.itemDict.Add(3, itemDict3);
                UserData.itemDict.Add(4, itemDict4);
                UserData.itemDict.Add(5, itemDict5);
                UserData.itemDict.Add(6, itemDict6);
            }
        }
    }

    /// <summary>
    /// Follows the same steps and layout as Items, but for shelves. Each Shelf is placed by BigType
    /// 1 to 6 and MainType 0 to 8 into UserData.shelfDict[BigType][MainType].
    /// </summary>
    public IEnumerator Shelfs()
    {
        string url = System.Uri.EscapeUriString(Util.game + "/shelfs");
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
                // The shelf array is parsed a second time from the text of result.info.
                Shelf[] shelfs = JsonConvert.DeserializeObject<Shelf[]>(result.info.ToString());
                // Despite the itemDict names, these hold Shelf lists. Keys 0 to 8 are created up
                // front so every bucket exists.
                Dictionary<int, List<Shelf>> itemDict1 = new Dictionary<int, List<Shelf>>();
                itemDict1.Add(0, new List<Shelf>());
                itemDict1.Add(1, new List<Shelf>());
                itemDict1.Add(2, new List<Shelf>());
                itemDict1.Add(3, new List<Shelf>());
                itemDict1.Add(4, new List<Shelf>());
                itemDict1.Add(5, new List<Shelf>());
                itemDict1.Add(6, new List<Shelf>());
                itemDict1.Add(7, new List<Shelf>());
                itemDict1.Add(8, new List<Shelf>());

                Dictionary<int, List<Shelf>> itemDict2 = new Dictionary<int, List<Shelf>>();
                itemDict2.Add(0, new List<Shelf>());
                itemDict2.Add(1, new List<Shelf>());
                itemDict2.Add(2, new List<Shelf>());
                itemDict2.Add(3, new List<Shelf>());
                itemDict2.Add(4, new List<Shelf>());
                itemDict2.Add(5, new List<Shelf>());
                itemDict2.Add(6, new List<Shelf>());
                itemDict2.Add(7, new List<Shelf>());
                itemDict2.Add(8, new List<Shelf>());

                Dictionary<int, List<Shelf>> itemDict3 = new Dictionary<int, List<Shelf>>();
                itemDict3.Add(0, new List<Shelf>());
                itemDict3.Add(1, new List<Shelf>());
                itemDict3.Add(2, new List<Shelf>());
                itemDict3.Add(3, new List<Shelf>());
                itemDict3.Add(4, new List<Shelf>());
                itemDict3.Add(5, new List<Shelf>());
                itemDict3.Add(6, new List<Shelf>());
                itemDict3.Add(7, new List<Shelf>());
                itemDict3.Add(8, new List<Shelf>());

                Dictionary<int, List<Shelf>> itemDict4 = new Dictionary<int, List<Shelf>>();
                itemDict4.Add(0, new List<Shelf>());
                itemDict4.Add(1, new List<Shelf>());
                itemDict4.Add(2, new List<Shelf>());
                itemDict4.Add(3, new List<Shelf>());
                itemDict4.Add(4, new List<Shelf>());
                itemDict4.Add(5, new List<Shelf>());
                itemDict4.Add(6, new List<Shelf>());
                itemDict4.Add(7, new List<Shelf>());
                itemDict4.Add(8, new List<Shelf>());

                Dictionary<int, List<Shelf>> itemDict5 = new Dictionary<int, List<Shelf>>();
                itemDict5.Add(0, new List<Shelf>());
                itemDict5.Add(1, new List<Shelf>());
                itemDict5.Add(2, new List<Shelf>());
                itemDict5.Add(3, new List<Shelf>());
                itemDict5.Add(4, new List<Shelf>());
                itemDict5.Add(5, new List<Shelf>());
                itemDict5.Add(6, new List<Shelf>());
                itemDict5.Add(7, new List<Shelf>());
                itemDict5.Add(8, new List<Shelf>());

                Dictionary<int, List<Shelf>> itemDict6 = new Dictionary<int, List<Shelf>>();
                itemDict6.Add(0, new List<Shelf>());
                itemDict6.Add(1, new List<Shelf>());
                itemDict6.Add(2, new List<Shelf>());
                itemDict6.Add(3, new List<Shelf>());
                itemDict6.Add(4, new List<Shelf>());
                itemDict6.Add(5, new List<Shelf>());
                itemDict6.Add(6, new List<Shelf>());
                itemDict6.Add(7, new List<Shelf>());
                itemDict6.Add(8, new List<Shelf>());
                // Example: a shelf with BigType 1 and MainType 0 goes into itemDict1[0], which is
                // UserData.shelfDict[1][0]. Out-of-range types fall through every case and are not
                // stored.
                foreach (Shelf item in shelfs)
                {
                    switch (item.BigType)
                    {
                        case 1:
                            switch (item.MainType)
                            {
                                case 0:
                                    itemDict1[0].Add(item);
                                    break;
                                case 1:
                                    itemDict1[1].Add(item);
                                    break;
                                case 2:
                                    itemDict1[2].Add(item);
                                    break;
                                case 3:
                                    itemDict1[3].Add(item);
                                    break;
                                case 4:
                                    itemDict1[4].Add(item);
                                    break;
                                case 5:
                                    itemDict1[5].Add(item);
                                    break;
                                case 6:
                                    itemDict1[6].Add(item);
                                    break;
                                case 7:
                                    itemDict1[7].Add(item);
                                    break;
                                case 8:
                                    itemDict1[8].Add(item);
                                    break;
                            }
                            break;
                        case 2:
                            switch (item.MainType)
                            {
                                case 0:
                                    itemDict2[0].Add(item);
                                    break;
                                case 1:
                                    itemDict2[1].Add(item);
                                    break;
                                case 2:
                                    itemDict2[2].Add(item);
                                    break;
                                case 3:
                                    itemDict2[3].Add(item);
                                    break;
                                case 4:
                                    itemDict2[4].Add(item);
                                    break;
                                case 5:
                                    itemDict2[5].Add(item);
                                    break;
                                case 6:
                                    itemDict2[6].Add(item);
                                    break;
                                case 7:
                                    itemDict2[7].Add(item);
                                    break;
                                case 8:
                                    itemDict2[8].Add(item);
                                    break;
                            }
                            break;
                        case 3:
                            switch (item.MainType)
                            {
                                case 0:
                                    itemDict3[0].Add(item);
                                    break;
                                case 1:
                                    itemDict3[1].Add(item);
                                    break;
                                case 2:
                                    itemDict3[2].Add(item);
                                    break;
                                case 3:
                                    itemDict3[3].Add(item);
                                    break;
                                case 4:
                                    itemDict3[4].Add(item);
                                    break;
                                case 5:
                                    itemDict3[5].Add(item);
                                    break;
                                case 6:
                                    itemDict3[6].Add(item);
                                    break;
                                case 7:
                                    itemDict3[7].Add(item);
                                    break;
                                case 8:
                                    itemDict3[8].Add(item);
                                    break;
                            }
                            break;
                        case 4:
                            switch (item.MainType)
                            {
                                case 0:
                                    itemDict4[0].Add(item);
                                    break;
                                case 1:
                                    itemDict4[1].Add(item);
                                    break;
                                case 2:
                                    itemDict4[2].Add(item);
                                    break;
                                case 3:
                                    itemDict4[3].Add(item);
                                    break;
                                case 4:
                                    itemDict4[4].Add(item);
                                    break;
                                case 5:
                                    itemDict4[5].Add(item);
                                    break;
                                case 6:
                                    itemDict4[6].Add(item);
                                    break;
                                case 7:
                                    itemDict4[7].Add(item);
                                    break;
                                case 8:
                                    itemDict4[8].Add(item);
                                    break;
                            }
                            break;
                        case 5:
                            switch (item.MainType)
                            {
                                case 0:
                                    itemDict5[0].Add(item);
                                    break;
                                case 1:
                                    itemDict5[1].Add(item);
                                    break;
                                case 2:
                                    itemDict5[2].Add(item);
                                    break;
                                case 3:
                                    itemDict5[3].Add(item);
                                    break;
                                case 4:
                                    itemDict5[4].Add(item);
                                    break;
                                case 5:
                                    itemDict5[5].Add(item);
                                    break;
                                case 6:
                                    itemDict5[6].Add(item);
                                    break;
                                case 7:
                                    itemDict5[7].Add(item);
                                    break;
                                case 8:
                                    itemDict5[8].Add(item);
                                    break;
                            }
                            break;
                        case 6:
                            switch (item.MainType)
                            {
                                case 0:
                                    itemDict6[0].Add(item);
                                    break;
                                case 1:
                                    itemDict6[1].Add(item);
                                    break;
                                case 2:
                                    itemDict6[2].Add(item);
                                    break;
                                case 3:
                                    itemDict6[3].Add(item);
                                    break;
                                case 4:
                                    itemDict6[4].Add(item);
                                    break;
                                case 5:
                                    itemDict6[5].Add(item);
                                    break;
                                case 6:
                                    itemDict6[6].Add(item);
                                    break;
                                case 7:
                                    itemDict6[7].Add(item);
                                    break;
                                case 8:
                                    itemDict6[8].Add(item);
                                    break;
                            }
                            break;
                    }
                }
                // Keys 1 to 6 are added to shelfDict. Add throws if any of them is already
                // present.
                UserData.shelfDict.Add(1, itemDict1);
                UserData.shelfDict.Add(2, itemDict2);
                UserData.shelfDict.Add(3, itemDict3);
                UserData.shelfDict.Add(4, itemDict4);
                UserData.shelfDict.Add(5, itemDict5);
                UserData.shelfDict.Add(6, itemDict6);
            }
        }
    }

    /// <summary>
    /// Downloads the characters and groups them by CharacterType 0, 1 and 2 into arrays, stored in
    /// UserData.characterDict under the same keys.
    /// </summary>
    public IEnumerator Characters()
    {
        string url = System.Uri.EscapeUriString(Util.game + "/characters");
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
                // The character array is parsed a second time from the text of result.info.
                Character[] characters = JsonConvert.DeserializeObject<Character[]>(result.info.ToString());
                List<Character> characterList1 = new List<Character>();
                List<Character> characterList2 = new List<Character>();
                List<Character> characterList3 = new List<Character>();
                // Example: types [0, 2, 0, 5] give key 0 two characters in server order, key 1 an
                // empty array and key 2 one character. The type 5 entry is dropped.
                foreach (var item in characters)
                {
                    switch (item.CharacterType)
                    {
                        case 0:
                            characterList1.Add(item);
                            break;
                        case 1:
                            characterList2.Add(item);
                            break;
                        case 2:
                            characterList3.Add(item);
                            break;
                    }
                }
                // A group with no characters still gets an entry, an empty array, so lookups for
                // keys 0 to 2 always find one once this has run. Add throws if a key is already
                // present.
                UserData.characterDict.Add(0, characterList1.ToArray());
                UserData.characterDict.Add(1, characterList2.ToArray());
                UserData.characterDict.Add(2, characterList3.ToArray());
            }
        }
    }

    /// <summary>
    /// Downloads the customers and indexes each one in UserData.customerDict by its UnLockLevel.
    /// </summary>
    public IEnumerator Customers()
    {
        string url = System.Uri.EscapeUriString(Util.game + "/customers");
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
                // The customer array is parsed a second time from the text of result.info.
                Customer[] customers = JsonConvert.DeserializeObject<Customer[]>(result.info.ToString());
                foreach (var item in customers)
                {
                    // UnLockLevel is the key, so two customers with the same level make Add throw
                    // an ArgumentException. That stops the coroutine partway, with the earlier
                    // customers already stored.
                    UserData.customerDict.Add(item.UnLockLevel,item);
                }
            }
        }
    }

    /// <summary>
    /// Downloads the /explist array and appends its entries to UserData.explistList in server
    /// order.
    /// </summary>
    public IEnumerator Explist()
    {
        string url = System.Uri.EscapeUriString(Util.game + "/explist");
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
                // The Explist array is parsed a second time from the text of result.info.
                Explist[] explists = JsonConvert.DeserializeObject<Explist[]>(result.info.ToString());
                // AddRange appends rather than replaces, so any entries already in explistList
                // stay ahead of the new ones.
                UserData.explistList.AddRange(explists);
            }
        }
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public void OnHidePanel()
    {
        // Removes LoginPanel through the panel manager. It is called after the continue, register
        // or create-user panel has been chosen.
        IO.panelManager.ClearPanel(PanelType.LoginPanel);
    }
}
