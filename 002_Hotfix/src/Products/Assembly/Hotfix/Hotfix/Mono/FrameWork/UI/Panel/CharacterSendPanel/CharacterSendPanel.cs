/*
 * A panel for one storage container: it shows whether a character is bound to it, lists each user
 * character as a dispatch entry, and can recall the bound character. Awake finds the widgets,
 * wires the remove and back buttons, and starts with Panel1 shown. InitPanel(Container) must come
 * next, because it sets data before building entries that read it back through panelManager.
 * InitRefresh shows Panel1 while data.UserCharacter is set and Panel2 while it is null. It runs
 * again after a successful backContainer call clears the binding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using UnityEngine.Events;
using Hotfix;
using Model;
using DG.Tweening;
using static Hotfix.IO;

/// <summary>
/// 员工派遣
/// </summary>
public class CharacterSendPanel : MonoBehaviour
{
    /// <summary>
    /// Read by CharacterSendBtn.InitBtn through panelManager, so it must be set before the entries
    /// are created.
    /// </summary>
    public Container data;//当前储物柜数据
    public Image iconimage;
    public Text nametext;
    public Text destext;
    public Button removebtn;
    public Button backbtn;
    public GameObject Content;
    public GameObject panel1;
    public GameObject panel2;

    void Awake()
    {
        iconimage = GameUtil.GetChildComponent<Image>(this.gameObject, "Panel1", "BG", "Icon");
        nametext = GameUtil.GetChildComponent<Text>(this.gameObject, "Panel1", "Name");
        destext = GameUtil.GetChildComponent<Text>(this.gameObject, "Panel1", "Des");
        removebtn = GameUtil.GetChildComponent<Button>(this.gameObject, "Panel1", "RemoveBtn");
        backbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "BackBtn");
        Content = GameUtil.GetChildGameObject(this.gameObject, "ScrollView", "Viewport", "Content");
        panel1 = GameUtil.GetChildGameObject(this.gameObject, "Panel1");
        panel2 = GameUtil.GetChildGameObject(this.gameObject, "Panel2");
        //添加监听
        removebtn.onClick.AddListener(OnBackContainer);
        backbtn.onClick.AddListener(OnHidePanel);
        //设置初始显示状态
        panel1.SetActive(true);
        // This starting state is replaced by InitRefresh as soon as InitPanel runs.
        panel2.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //数据初始化
    public void InitPanel(Container data)
    {
        // data is assigned first because both InitRefresh and each new entry's InitBtn read it.
        this.data = data;
        InitRefresh();
        // One entry per value in UserData.userCharacterDict, whatever its state; existing children
        // of Content are kept, so a second InitPanel call appends a second set.
        foreach (UserCharacter userCharacter in UserData.userCharacterDict.Values)
        {
            // The prefab is loaded under Content, gets a CharacterSendBtn, and InitBtn with type 1
            // makes it send to this container.
            GameUtil.AddComponent<CharacterSendBtn>(Model.IO.assetManager.LoadGameObject("CharacterSendBtn", true, Content.transform, true, AssetType.Prefab, AssetType.UI)).InitBtn(userCharacter, 1);
        }
    }

    //组件重置
    public void InitRefresh()
    {
        // Panel1 holds the remove button, so it is shown only while a character is bound to the
        // container.
        if (data.UserCharacter == null)
        {
            panel1.SetActive(false);
            panel2.SetActive(true);
        }
        else
        {
            panel1.SetActive(true);
            panel2.SetActive(false);
        }

        // Every child of Content is expected to carry CharacterSendBtn, as InitPanel creates them.
        foreach (Transform item in Content.transform)
        {
            CharacterSendBtn comp=GameUtil.GetComponent<CharacterSendBtn>(item.gameObject);
            comp.InitRefresh();
        }
    }

    //召唤当前储物柜回前场
    public void OnBackContainer()
    {
        StartCoroutine(BackContainer());
    }

    //返回前场召唤接口
    public IEnumerator BackContainer()
    {
        // Only the container and store ids are sent; the bound character is not named in the
        // request.
        string url = Util.game + "/" + "backContainer?containerId=" + data.Id + "&storeId=" + UserData.store.Id;//返回前场接口
        url = Uri.EscapeUriString(url);
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            // The remove button sits in Panel1, which InitRefresh shows only while
            // data.UserCharacter is set, so a bound character is expected here.
            if (result.code == (int)StatusType.success)
            {
                //解绑用户角色
                data.UserCharacter.State = CharacterState.待命;
                // The character's Id is needed for removal, which is why the link is cleared only
                // afterwards.
                playercharacterManager.RemoveShopEmployeeCharacter(data.UserCharacter.Id);
                data.UserCharacter = null;
                //刷新
                InitRefresh();
            }
        }
    }

    //隐藏当前页面
    public void OnHidePanel()
    {
        panelManager.ClearPanel(PanelType.CharacterSendPanel);
    }

    
}
