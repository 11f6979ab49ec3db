using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using Hotfix;
using Model;
using DG.Tweening;

public class UserPanel : MonoBehaviour
{
    public Button informationbtn;
    public Button backpackbtn;
    public Button bookbtn;
    public Button setbtn;
    public Button backbtn;
    public Button logoutbtn;
    public Button quitbtn;

    public Text nametext;
    public Text infotext;
    public Button changebtn;
    public Image genderimage;

    public GameObject panel1;
    public GameObject panel2;
    public GameObject panel3;
    public GameObject panel4;

    public GameObject Content3;//BookBtns

    void Awake()
    {
        InitPanel();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitPanel()
    {
        informationbtn = GameUtil.GetChildComponent<Button>(gameObject, new string[] { "BG", "InformationBtn" });
        backpackbtn = GameUtil.GetChildComponent<Button>(gameObject, new string[] { "BG", "BackpackBtn" });
        bookbtn = GameUtil.GetChildComponent<Button>(gameObject, new string[] { "BG", "BookBtn" });
        setbtn = GameUtil.GetChildComponent<Button>(gameObject, new string[] { "BG", "SetBtn" });
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, new string[] { "BG", "BackBtn" });

        logoutbtn = GameUtil.GetChildComponent<Button>(gameObject, new string[] { "Panel4", "LogoutBtn" });
        quitbtn = GameUtil.GetChildComponent<Button>(gameObject, new string[] { "Panel4", "Quitbtn" });

        changebtn = GameUtil.GetChildComponent<Button>(gameObject, new string[] { "Panel1", "ChangeBtn" });

        genderimage = GameUtil.GetChildComponent<Image>(gameObject, new string[] { "Panel1", "Gender" });
        nametext = GameUtil.GetChildComponent<Text>(gameObject, new string[] { "Panel1", "Name" });
        infotext = GameUtil.GetChildComponent<Text>(gameObject, new string[] { "Panel1", "Info" });

        panel1 = GameUtil.GetChildGameObject(gameObject, new string[] { "Panel1" });
        panel2 = GameUtil.GetChildGameObject(gameObject, new string[] { "Panel2" });
        panel3 = GameUtil.GetChildGameObject(gameObject, new string[] { "Panel3" });
        panel4 = GameUtil.GetChildGameObject(gameObject, new string[] { "Panel4" });

        Content3 = GameUtil.GetChildGameObject(gameObject, new string[] { "Panel3", "Scroll View", "Viewport", "Content" });


        nametext.text = UserData.user.Nick;
        infotext.text = "现金 " + UserData.user.Gold;
        infotext.text += "\n店铺名称 " + UserData.user.Nick;
        infotext.text += "\n店铺数量 1";
        infotext.text += "\n经营状态 良好";
        infotext.text += "\n注册时间 " + UserData.user.Regtime.Split('T')[0];
        if (UserData.user.Gender)
        {
            GameUtil.SetBackground("女@2x", genderimage, AssetType.moniter_ManagerUI);
        }
        else
        {
            GameUtil.SetBackground("男@2x", genderimage, AssetType.moniter_ManagerUI);
        }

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
        GameUtil.SetBackground("选中@2x", informationbtn.image, AssetType.moniter_ManagerUI);
        GameUtil.SetBackground("未选中@2x", backpackbtn.image, AssetType.moniter_ManagerUI);
        GameUtil.SetBackground("未选中@2x", bookbtn.image, AssetType.moniter_ManagerUI);
        GameUtil.SetBackground("未选中@2x", setbtn.image, AssetType.moniter_ManagerUI);
        panel1.SetActive(true);
        panel2.SetActive(false);
        panel3.SetActive(false);
        panel4.SetActive(false);
    }

    public void OnBackpack()
    {
        GameUtil.SetBackground("未选中@2x", informationbtn.image, AssetType.moniter_ManagerUI);
        GameUtil.SetBackground("选中@2x", backpackbtn.image, AssetType.moniter_ManagerUI);
        GameUtil.SetBackground("未选中@2x", bookbtn.image, AssetType.moniter_ManagerUI);
        GameUtil.SetBackground("未选中@2x", setbtn.image, AssetType.moniter_ManagerUI);
        panel1.SetActive(false);
        panel2.SetActive(true);
        panel3.SetActive(false);
        panel4.SetActive(false);
    }

    public void OnBook()
    {
        GameUtil.SetBackground("未选中@2x", informationbtn.image, AssetType.moniter_ManagerUI);
        GameUtil.SetBackground("未选中@2x", backpackbtn.image, AssetType.moniter_ManagerUI);
        GameUtil.SetBackground("选中@2x", bookbtn.image, AssetType.moniter_ManagerUI);
        GameUtil.SetBackground("未选中@2x", setbtn.image, AssetType.moniter_ManagerUI);
        panel1.SetActive(false);
        panel2.SetActive(false);
        panel3.SetActive(true);
        panel4.SetActive(false);

        foreach (Transform child in Content3.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        StartCoroutine(SpecialGuestList());
    }

    public void OnSet()
    {
        GameUtil.SetBackground("未选中@2x", informationbtn.image, AssetType.moniter_ManagerUI);
        GameUtil.SetBackground("未选中@2x", backpackbtn.image, AssetType.moniter_ManagerUI);
        GameUtil.SetBackground("未选中@2x", bookbtn.image, AssetType.moniter_ManagerUI);
        GameUtil.SetBackground("选中@2x", setbtn.image, AssetType.moniter_ManagerUI);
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
        string url = Uri.EscapeUriString(Model.Util.game + "/specialGuestList?storeId=" + UserData.store.Id);
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonresult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (jsonresult.code == 1)
            {
                SpecialGuestAskAnswer[] specialguestaskanswers = JsonConvert.DeserializeObject<SpecialGuestAskAnswer[]>(jsonresult.info.ToString());
                foreach (SpecialGuestAskAnswer specialguestaskanswer in specialguestaskanswers)
                {
                    specialguestaskanswer.MyCharacter = JsonConvert.DeserializeObject<Character>(specialguestaskanswer.MyCharacter.ToString());
                    GameUtil.AddComponent<BookBtn>(Model.IO.assetManager.LoadGameObject("BookBtn", false, Content3.transform, true, AssetType.Prefabs, AssetType.Panel)).InitBtn(specialguestaskanswer);
                }
            }
        }
    }


    public IEnumerator LoginOut()
    {
        string url = Uri.EscapeUriString(Model.Util.game + "/logout");
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonresult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (jsonresult.code == 1)
            {
                UserData.account = string.Empty;
                UserData.password = string.Empty;
                UserData.nick = string.Empty;
                Hotfix.IO.gamedataManager.SaveUserData("user");

                UserData.user = null;
                UserData.store = null;
                UserData.shoptypes.Clear();
                UserData.userItemDict.Clear();
                UserData.characterDict.Clear();
                UserData.storerules.Clear();
                UserData.containers.Clear();
                Hotfix.IO.playercharacterManager.ClearAllCustomerCharacter();
                Hotfix.IO.playercharacterManager.ClearAllShopEmployeeCharacter();
                Hotfix.IO.playercharacterManager.ClearAllStoreManagerCharacter();
                Hotfix.IO.shelfcontainerManager.ClearAllShelfContainer();
                Hotfix.IO.panelManager.ClearAllPanels();
                Hotfix.IO.panelManager.OpenPanel(PanelType.LoginPanel);
            }
        }
    }

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.UserPanel);
    }
}
