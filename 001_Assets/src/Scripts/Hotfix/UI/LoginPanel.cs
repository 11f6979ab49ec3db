using Hotfix;
using Model;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class LoginPanel : MonoBehaviour
{
    public InputField username;
    public InputField password;
    public Button loginbtn;
    public Button registeredbtn;
    
    void Awake()
    {
        InitPanel();
    }

    private void Start()
    {
    }
    void InitPanel()
    {
        username = GameUtil.GetChildComponent<InputField>(gameObject, "Account");
        password = GameUtil.GetChildComponent<InputField>(gameObject, "Password");
        loginbtn = GameUtil.GetChildComponent<Button>(gameObject, "LoginBtn");
        registeredbtn = GameUtil.GetChildComponent<Button>(gameObject, "RegisteredBtn");
        loginbtn.onClick.AddListener(OnLoginBtn);
        registeredbtn.onClick.AddListener(OnHidePanel);
        registeredbtn.onClick.AddListener(OnShowRegisteredPanel);
        Hotfix.IO.gamedataManager.GetUserData("user");
        if (!string.IsNullOrEmpty(UserData.account) && !string.IsNullOrEmpty(UserData.password))
        {
            OnShowLoginContinuePanel();
            OnHidePanel();
        }
    }

    public void OnLoginBtn()
    {
        StartCoroutine(Login(username.text, password.text));
    }
    public void OnShowLoginContinuePanel()
    {
        Hotfix.IO.panelManager.OpenPanel(PanelType.LoginContinuePanel);
    }
    public void OnShowRegisteredPanel()
    {
        Hotfix.IO.panelManager.OpenPanel(PanelType.RegisteredPanel);
    }
    public void OnShowCreateUserPanel()
    {
        Hotfix.IO.panelManager.OpenPanel(PanelType.CreateUserPanel);
    }
    public IEnumerator Clear()
    {
        string url = System.Uri.EscapeUriString(Util.game + "/DB");
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
        }
    }
    public IEnumerator Login(string username, string password)
    {
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("password", password);
        string url = System.Uri.EscapeUriString(Util.game + "/login");
        UnityWebRequest webrequest = UnityWebRequest.Post(url, form);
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
                yield return StartCoroutine(Items());
                yield return StartCoroutine(Shelfs());
                yield return StartCoroutine(Characters());
                yield return StartCoroutine(Customers());
                yield return StartCoroutine(Explist());
                UserData.account = username;
                UserData.password = password;
                UserData.user = JsonConvert.DeserializeObject<User>(result.info.ToString());
                if (string.IsNullOrEmpty(UserData.user.Nick))
                {
                    OnShowCreateUserPanel();
                    OnHidePanel();
                }
                else
                {
                    Hotfix.IO.gamedataManager.SaveUserData("user");
                    LoadData.loadid = 2;
                    LoadData.open.Add(PanelType.LoadPanel);
                    LoadData.clear.Add(PanelType.LoginPanel);
                    LoadData.bloadpanel = true;
                    Hotfix.IO.panelManager.OpenPanel(PanelType.CityMainPanel); 
                }
                
            }
            else
            {
                Model.IO.tipswindowManager.CreateTipsWindow("登录失败", result.info.ToString());
            }
        }
    }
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
            if (result.code == 1)
            {
                Item[] items = JsonConvert.DeserializeObject<Item[]>(result.info.ToString());
                Dictionary<int, List<Item>> plantItemsDict = new Dictionary<int, List<Item>>();
                plantItemsDict.Add(0, new List<Item>());
                plantItemsDict.Add(1, new List<Item>());
                plantItemsDict.Add(2, new List<Item>());
                plantItemsDict.Add(3, new List<Item>());
                plantItemsDict.Add(4, new List<Item>());
                plantItemsDict.Add(5, new List<Item>());
                plantItemsDict.Add(6, new List<Item>());
                plantItemsDict.Add(7, new List<Item>());
                plantItemsDict.Add(8, new List<Item>());
                Dictionary<int, List<Item>> forageItemsDict = new Dictionary<int, List<Item>>();
                forageItemsDict.Add(0, new List<Item>());
                forageItemsDict.Add(1, new List<Item>());
                forageItemsDict.Add(2, new List<Item>());
                forageItemsDict.Add(3, new List<Item>());
                forageItemsDict.Add(4, new List<Item>());
                forageItemsDict.Add(5, new List<Item>());
                forageItemsDict.Add(6, new List<Item>());
                forageItemsDict.Add(7, new List<Item>());
                forageItemsDict.Add(8, new List<Item>());
                Dictionary<int, List<Item>> burnItemsDict = new Dictionary<int, List<Item>>();
                burnItemsDict.Add(0, new List<Item>());
                burnItemsDict.Add(1, new List<Item>());
                burnItemsDict.Add(2, new List<Item>());
                burnItemsDict.Add(3, new List<Item>());
                burnItemsDict.Add(4, new List<Item>());
                burnItemsDict.Add(5, new List<Item>());
                burnItemsDict.Add(6, new List<Item>());
                burnItemsDict.Add(7, new List<Item>());
                burnItemsDict.Add(8, new List<Item>());
                Dictionary<int, List<Item>> drinkItemsDict = new Dictionary<int, List<Item>>();
                drinkItemsDict.Add(0, new List<Item>());
                drinkItemsDict.Add(1, new List<Item>());
                drinkItemsDict.Add(2, new List<Item>());
                drinkItemsDict.Add(3, new List<Item>());
                drinkItemsDict.Add(4, new List<Item>());
                drinkItemsDict.Add(5, new List<Item>());
                drinkItemsDict.Add(6, new List<Item>());
                drinkItemsDict.Add(7, new List<Item>());
                drinkItemsDict.Add(8, new List<Item>());
                Dictionary<int, List<Item>> processItemsDict = new Dictionary<int, List<Item>>();
                processItemsDict.Add(0, new List<Item>());
                processItemsDict.Add(1, new List<Item>());
                processItemsDict.Add(2, new List<Item>());
                processItemsDict.Add(3, new List<Item>());
                processItemsDict.Add(4, new List<Item>());
                processItemsDict.Add(5, new List<Item>());
                processItemsDict.Add(6, new List<Item>());
                processItemsDict.Add(7, new List<Item>());
                processItemsDict.Add(8, new List<Item>());
                Dictionary<int, List<Item>> otherItemsDict = new Dictionary<int, List<Item>>();
                otherItemsDict.Add(0, new List<Item>());
                otherItemsDict.Add(1, new List<Item>());
                otherItemsDict.Add(2, new List<Item>());
                otherItemsDict.Add(3, new List<Item>());
                otherItemsDict.Add(4, new List<Item>());
                otherItemsDict.Add(5, new List<Item>());
                otherItemsDict.Add(6, new List<Item>());
                otherItemsDict.Add(7, new List<Item>());
                otherItemsDict.Add(8, new List<Item>());
                foreach (Item item in items)
                {
                    switch (item.BigType)
                    {
                        case 1:
                            switch (item.MainType)
                            {
                                case 0:
                                    plantItemsDict[0].Add(item);
                                    break;
                                case 1:
                                    plantItemsDict[1].Add(item);
                                    break;
                                case 2:
                                    plantItemsDict[2].Add(item);
                                    break;
                                case 3:
                                    plantItemsDict[3].Add(item);
                                    break;
                                case 4:
                                    plantItemsDict[4].Add(item);
                                    break;
                                case 5:
                                    plantItemsDict[5].Add(item);
                                    break;
                                case 6:
                                    plantItemsDict[6].Add(item);
                                    break;
                                case 7:
                                    plantItemsDict[7].Add(item);
                                    break;
                                case 8:
                                    plantItemsDict[8].Add(item);
                                    break;
                            }
                            break;
                        case 2:
                            switch (item.MainType)
                            {
                                case 0:
                                    forageItemsDict[0].Add(item);
                                    break;
                                case 1:
                                    forageItemsDict[1].Add(item);
                                    break;
                                case 2:
                                    forageItemsDict[2].Add(item);
                                    break;
                                case 3:
                                    forageItemsDict[3].Add(item);
                                    break;
                                case 4:
                                    forageItemsDict[4].Add(item);
                                    break;
                                case 5:
                                    forageItemsDict[5].Add(item);
                                    break;
                                case 6:
                                    forageItemsDict[6].Add(item);
                                    break;
                                case 7:
                                    forageItemsDict[7].Add(item);
                                    break;
                                case 8:
                                    forageItemsDict[8].Add(item);
                                    break;
                            }
                            break;
                        case 3:
                            switch (item.MainType)
                            {
                                case 0:
                                    burnItemsDict[0].Add(item);
                                    break;
                                case 1:
                                    burnItemsDict[1].Add(item);
                                    break;
                                case 2:
                                    burnItemsDict[2].Add(item);
                                    break;
                                case 3:
                                    burnItemsDict[3].Add(item);
                                    break;
                                case 4:
                                    burnItemsDict[4].Add(item);
                                    break;
                                case 5:
                                    burnItemsDict[5].Add(item);
                                    break;
                                case 6:
                                    burnItemsDict[6].Add(item);
                                    break;
                                case 7:
                                    burnItemsDict[7].Add(item);
                                    break;
                                case 8:
                                    burnItemsDict[8].Add(item);
                                    break;
                            }
                            break;
                        case 4:
                            switch (item.MainType)
                            {
                                case 0:
                                    drinkItemsDict[0].Add(item);
                                    break;
                                case 1:
                                    drinkItemsDict[1].Add(item);
                                    break;
                                case 2:
                                    drinkItemsDict[2].Add(item);
                                    break;
                                case 3:
                                    drinkItemsDict[3].Add(item);
                                    break;
                                case 4:
                                    drinkItemsDict[4].Add(item);
                                    break;
                                case 5:
                                    drinkItemsDict[5].Add(item);
                                    break;
                                case 6:
                                    drinkItemsDict[6].Add(item);
                                    break;
                                case 7:
                                    drinkItemsDict[7].Add(item);
                                    break;
                                case 8:
                                    drinkItemsDict[8].Add(item);
                                    break;
                            }
                            break;
                        case 5:
                            switch (item.MainType)
                            {
                                case 0:
                                    processItemsDict[0].Add(item);
                                    break;
                                case 1:
                                    processItemsDict[1].Add(item);
                                    break;
                                case 2:
                                    processItemsDict[2].Add(item);
                                    break;
                                case 3:
                                    processItemsDict[3].Add(item);
                                    break;
                                case 4:
                                    processItemsDict[4].Add(item);
                                    break;
                                case 5:
                                    processItemsDict[5].Add(item);
                                    break;
                                case 6:
                                    processItemsDict[6].Add(item);
                                    break;
                                case 7:
                                    processItemsDict[7].Add(item);
                                    break;
                                case 8:
                                    processItemsDict[8].Add(item);
                                    break;
                            }
                            break;
                        case 6:
                            switch (item.MainType)
                            {
                                case 0:
                                    otherItemsDict[0].Add(item);
                                    break;
                                case 1:
                                    otherItemsDict[1].Add(item);
                                    break;
                                case 2:
                                    otherItemsDict[2].Add(item);
                                    break;
                                case 3:
                                    otherItemsDict[3].Add(item);
                                    break;
                                case 4:
                                    otherItemsDict[4].Add(item);
                                    break;
                                case 5:
                                    otherItemsDict[5].Add(item);
                                    break;
                                case 6:
                                    otherItemsDict[6].Add(item);
                                    break;
                                case 7:
                                    otherItemsDict[7].Add(item);
                                    break;
                                case 8:
                                    otherItemsDict[8].Add(item);
                                    break;
                            }
                            break;
                    }
                }
                UserData.itemDict.Add(1, plantItemsDict);
                UserData.itemDict.Add(2, forageItemsDict);
                UserData.itemDict.Add(3, burnItemsDict);
                UserData.itemDict.Add(4, drinkItemsDict);
                UserData.itemDict.Add(5, processItemsDict);
                UserData.itemDict.Add(6, otherItemsDict);
            }
        }
    }    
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
            if (result.code == 1)
            {
                Shelf[] shelfs = JsonConvert.DeserializeObject<Shelf[]>(result.info.ToString());

                Dictionary<int, List<Shelf>> plantShelfsDict = new Dictionary<int, List<Shelf>>();
                plantShelfsDict.Add(0, new List<Shelf>());
                plantShelfsDict.Add(1, new List<Shelf>());
                plantShelfsDict.Add(2, new List<Shelf>());
                plantShelfsDict.Add(3, new List<Shelf>());
                plantShelfsDict.Add(4, new List<Shelf>());
                plantShelfsDict.Add(5, new List<Shelf>());
                plantShelfsDict.Add(6, new List<Shelf>());
                plantShelfsDict.Add(7, new List<Shelf>());
                plantShelfsDict.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> forageShelfsDict = new Dictionary<int, List<Shelf>>();
                forageShelfsDict.Add(0, new List<Shelf>());
                forageShelfsDict.Add(1, new List<Shelf>());
                forageShelfsDict.Add(2, new List<Shelf>());
                forageShelfsDict.Add(3, new List<Shelf>());
                forageShelfsDict.Add(4, new List<Shelf>());
                forageShelfsDict.Add(5, new List<Shelf>());
                forageShelfsDict.Add(6, new List<Shelf>());
                forageShelfsDict.Add(7, new List<Shelf>());
                forageShelfsDict.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> burnShelfsDict = new Dictionary<int, List<Shelf>>();
                burnShelfsDict.Add(0, new List<Shelf>());
                burnShelfsDict.Add(1, new List<Shelf>());
                burnShelfsDict.Add(2, new List<Shelf>());
                burnShelfsDict.Add(3, new List<Shelf>());
                burnShelfsDict.Add(4, new List<Shelf>());
                burnShelfsDict.Add(5, new List<Shelf>());
                burnShelfsDict.Add(6, new List<Shelf>());
                burnShelfsDict.Add(7, new List<Shelf>());
                burnShelfsDict.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> drinkShelfsDict = new Dictionary<int, List<Shelf>>();
                drinkShelfsDict.Add(0, new List<Shelf>());
                drinkShelfsDict.Add(1, new List<Shelf>());
                drinkShelfsDict.Add(2, new List<Shelf>());
                drinkShelfsDict.Add(3, new List<Shelf>());
                drinkShelfsDict.Add(4, new List<Shelf>());
                drinkShelfsDict.Add(5, new List<Shelf>());
                drinkShelfsDict.Add(6, new List<Shelf>());
                drinkShelfsDict.Add(7, new List<Shelf>());
                drinkShelfsDict.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> processShelfsDict = new Dictionary<int, List<Shelf>>();
                processShelfsDict.Add(0, new List<Shelf>());
                processShelfsDict.Add(1, new List<Shelf>());
                processShelfsDict.Add(2, new List<Shelf>());
                processShelfsDict.Add(3, new List<Shelf>());
                processShelfsDict.Add(4, new List<Shelf>());
                processShelfsDict.Add(5, new List<Shelf>());
                processShelfsDict.Add(6, new List<Shelf>());
                processShelfsDict.Add(7, new List<Shelf>());
                processShelfsDict.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> otherShelfsDict = new Dictionary<int, List<Shelf>>();
                otherShelfsDict.Add(0, new List<Shelf>());
                otherShelfsDict.Add(1, new List<Shelf>());
                otherShelfsDict.Add(2, new List<Shelf>());
                otherShelfsDict.Add(3, new List<Shelf>());
                otherShelfsDict.Add(4, new List<Shelf>());
                otherShelfsDict.Add(5, new List<Shelf>());
                otherShelfsDict.Add(6, new List<Shelf>());
                otherShelfsDict.Add(7, new List<Shelf>());
                otherShelfsDict.Add(8, new List<Shelf>());
                foreach (Shelf shelf in shelfs)
                {
                    switch (shelf.BigType)
                    {
                        case 1:
                            switch (shelf.MainType)
                            {
                                case 0:
                                    plantShelfsDict[0].Add(shelf);
                                    break;
                                case 1:
                                    plantShelfsDict[1].Add(shelf);
                                    break;
                                case 2:
                                    plantShelfsDict[2].Add(shelf);
                                    break;
                                case 3:
                                    plantShelfsDict[3].Add(shelf);
                                    break;
                                case 4:
                                    plantShelfsDict[4].Add(shelf);
                                    break;
                                case 5:
                                    plantShelfsDict[5].Add(shelf);
                                    break;
                                case 6:
                                    plantShelfsDict[6].Add(shelf);
                                    break;
                                case 7:
                                    plantShelfsDict[7].Add(shelf);
                                    break;
                                case 8:
                                    plantShelfsDict[8].Add(shelf);
                                    break;
                            }
                            break;
                        case 2:
                            switch (shelf.MainType)
                            {
                                case 0:
                                    forageShelfsDict[0].Add(shelf);
                                    break;
                                case 1:
                                    forageShelfsDict[1].Add(shelf);
                                    break;
                                case 2:
                                    forageShelfsDict[2].Add(shelf);
                                    break;
                                case 3:
                                    forageShelfsDict[3].Add(shelf);
                                    break;
                                case 4:
                                    forageShelfsDict[4].Add(shelf);
                                    break;
                                case 5:
                                    forageShelfsDict[5].Add(shelf);
                                    break;
                                case 6:
                                    forageShelfsDict[6].Add(shelf);
                                    break;
                                case 7:
                                    forageShelfsDict[7].Add(shelf);
                                    break;
                                case 8:
                                    forageShelfsDict[8].Add(shelf);
                                    break;
                            }
                            break;
                        case 3:
                            switch (shelf.MainType)
                            {
                                case 0:
                                    burnShelfsDict[0].Add(shelf);
                                    break;
                                case 1:
                                    burnShelfsDict[1].Add(shelf);
                                    break;
                                case 2:
                                    burnShelfsDict[2].Add(shelf);
                                    break;
                                case 3:
                                    burnShelfsDict[3].Add(shelf);
                                    break;
                                case 4:
                                    burnShelfsDict[4].Add(shelf);
                                    break;
                                case 5:
                                    burnShelfsDict[5].Add(shelf);
                                    break;
                                case 6:
                                    burnShelfsDict[6].Add(shelf);
                                    break;
                                case 7:
                                    burnShelfsDict[7].Add(shelf);
                                    break;
                                case 8:
                                    burnShelfsDict[8].Add(shelf);
                                    break;
                            }
                            break;
                        case 4:
                            switch (shelf.MainType)
                            {
                                case 0:
                                    drinkShelfsDict[0].Add(shelf);
                                    break;
                                case 1:
                                    drinkShelfsDict[1].Add(shelf);
                                    break;
                                case 2:
                                    drinkShelfsDict[2].Add(shelf);
                                    break;
                                case 3:
                                    drinkShelfsDict[3].Add(shelf);
                                    break;
                                case 4:
                                    drinkShelfsDict[4].Add(shelf);
                                    break;
                                case 5:
                                    drinkShelfsDict[5].Add(shelf);
                                    break;
                                case 6:
                                    drinkShelfsDict[6].Add(shelf);
                                    break;
                                case 7:
                                    drinkShelfsDict[7].Add(shelf);
                                    break;
                                case 8:
                                    drinkShelfsDict[8].Add(shelf);
                                    break;
                            }
                            break;
                        case 5:
                            switch (shelf.MainType)
                            {
                                case 0:
                                    processShelfsDict[0].Add(shelf);
                                    break;
                                case 1:
                                    processShelfsDict[1].Add(shelf);
                                    break;
                                case 2:
                                    processShelfsDict[2].Add(shelf);
                                    break;
                                case 3:
                                    processShelfsDict[3].Add(shelf);
                                    break;
                                case 4:
                                    processShelfsDict[4].Add(shelf);
                                    break;
                                case 5:
                                    processShelfsDict[5].Add(shelf);
                                    break;
                                case 6:
                                    processShelfsDict[6].Add(shelf);
                                    break;
                                case 7:
                                    processShelfsDict[7].Add(shelf);
                                    break;
                                case 8:
                                    processShelfsDict[8].Add(shelf);
                                    break;
                            }
                            break;
                        case 6:
                            switch (shelf.MainType)
                            {
                                case 0:
                                    otherShelfsDict[0].Add(shelf);
                                    break;
                                case 1:
                                    otherShelfsDict[1].Add(shelf);
                                    break;
                                case 2:
                                    otherShelfsDict[2].Add(shelf);
                                    break;
                                case 3:
                                    otherShelfsDict[3].Add(shelf);
                                    break;
                                case 4:
                                    otherShelfsDict[4].Add(shelf);
                                    break;
                                case 5:
                                    otherShelfsDict[5].Add(shelf);
                                    break;
                                case 6:
                                    otherShelfsDict[6].Add(shelf);
                                    break;
                                case 7:
                                    otherShelfsDict[7].Add(shelf);
                                    break;
                                case 8:
                                    otherShelfsDict[8].Add(shelf);
                                    break;
                            }
                            break;
                    }
                }
                UserData.shelfDict.Add(1, plantShelfsDict);
                UserData.shelfDict.Add(2, forageShelfsDict);
                UserData.shelfDict.Add(3, burnShelfsDict);
                UserData.shelfDict.Add(4, drinkShelfsDict);
                UserData.shelfDict.Add(5, processShelfsDict);
                UserData.shelfDict.Add(6, otherShelfsDict);
            }
        }
    }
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
            if (result.code == 1)
            {
                Character[] roleItems = JsonConvert.DeserializeObject<Character[]>(result.info.ToString());
                List<Character> role1s = new List<Character>();
                List<Character> towns = new List<Character>();
                List<Character> countrys = new List<Character>();
                foreach (Character roleItem in roleItems)
                {
                    switch (roleItem.CharacterType)
                    {
                        case 0:
                            role1s.Add(roleItem);
                            break;
                        case 1:
                            towns.Add(roleItem);
                            break;
                        case 2:
                            countrys.Add(roleItem);
                            break;
                    }
                }
                UserData.characterDict.Add(0, role1s.ToArray());
                UserData.characterDict.Add(1, towns.ToArray());
                UserData.characterDict.Add(2, countrys.ToArray());
            }
        }
    }    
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
            if (result.code == 1)
            {
                Customer[] customers = JsonConvert.DeserializeObject<Customer[]>(result.info.ToString());
                foreach (Customer customer in customers)
                {
                    UserData.customerDict.Add(customer.UnLockLevel, customer);
                }
            }
        }
    }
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
            if (result.code == 1)
            {
                Explist[] explists = JsonConvert.DeserializeObject<Explist[]>(result.info.ToString());
                UserData.explistList.AddRange(explists);
            }
        }
    }
    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.LoginPanel);
    }
}
