/*
 * A dispatch-list entry that sends one user character to a target chosen by the panel that created
 * it. InitBtn stores the character and, by type, reads the target from an open panel. Type 1
 * copies the Container from CharacterSendPanel and binds the click to a goContainer request. Any
 * other value copies the Character from SpecialCustomerSendPanel and binds OnGoSpecialGuest. The
 * coroutines build a GET query from the ids plus UserData.store.Id and log network or HTTP errors.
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
/// 员工派遣按钮
/// </summary>
public class CharacterSendBtn : MonoBehaviour
{
    public UserCharacter data;//当前员工信息
    /// <summary>
    /// Copied from CharacterSendPanel.data when InitBtn gets type 1; otherwise it stays null.
    /// </summary>
    public Container container;//目标储物柜提示
    /// <summary>
    /// Copied from SpecialCustomerSendPanel.data for any type other than 1.
    /// </summary>
    public Character specialcustomer;//目标贵宾提示
    public Image iconimage;
    public Text nametext;
    public Text statetext;
    public Button sendbtn;

    /// <summary>
    /// Widgets are found here, so they must exist before InitBtn writes nametext.
    /// </summary>
    void Awake()
    {
        iconimage = GameUtil.GetChildComponent<Image>(this.gameObject, "Icon");
        nametext = GameUtil.GetChildComponent<Text>(this.gameObject, "Name");
        sendbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "SendBtn");
        statetext = GameUtil.GetChildComponent<Text>(this.gameObject, "State");
    }

    //初始化组件
    public void InitBtn(UserCharacter data, int type)
    {
        this.data = data;
        nametext.text = data.Character.Name;
        InitRefresh();
        if (type == 1)
        {
            // Reads whichever panel is registered as PanelType.CharacterSendPanel, so that panel
            // must be open with its data already set; CharacterSendPanel.InitPanel assigns data
            // before it creates these buttons.
            CharacterSendPanel charactersendpanel = GameUtil.GetComponent<CharacterSendPanel>(panelManager.GetPanelInfo(PanelType.CharacterSendPanel).container);
            container = charactersendpanel.data;
            // Each InitBtn call adds another listener, so one entry should be initialised only
            // once.
            sendbtn.onClick.AddListener(OnGoContainer);
        }
        else
        {
            //贵宾派遣面板
            SpecialCustomerSendPanel specialCustomerSendPanel=GameUtil.GetComponent<SpecialCustomerSendPanel>(panelManager.GetPanelInfo(PanelType.SpecialCustomerSendPanel).container);
            specialcustomer = specialCustomerSendPanel.data;
            sendbtn.onClick.AddListener(OnGoSpecialGuest);
        }
    }

    //刷新组件
    public void InitRefresh()
    {

    }

    //跳转至储物柜后场
    public void OnGoContainer()
    {
        // The ids are read from the fields at click time, so they reflect the container and
        // character stored by InitBtn.
        StartCoroutine(GoContainer(container.Id, data.Id));
    }

    /// <summary>
    /// 跳转至贵宾
    /// </summary>
    public void OnGoSpecialGuest()
    {
    }

    //储物柜呼叫接口
    public IEnumerator GoContainer(int containerId, int userCharacterId)
    {
        // E.g. container 3, character 5, store 2 give
        // ".../goContainer?containerId=3&userCharacterId=5&storeId=2".
        string url = Util.game + "/" + "goContainer?containerId="+ containerId+ "&userCharacterId=" + userCharacterId+ "&storeId="+ UserData.store.Id;//储物柜呼叫接口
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
            if (result.code == (int)StatusType.success)
            {
            }
        }
    }

    //贵宾呼叫接口
    public IEnumerator GoSpecialGuest(string uuid,int userCharacterId)
    {
        // The special guest is addressed by a string uuid, whereas a container uses an int id.
        string url = Util.game + "/" + "goSpecialGuest?uuid=" + uuid+ "&userCharacterId=" + userCharacterId + "&storeId=" + UserData.store.Id;//贵宾呼叫接口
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
            if (result.code == (int)StatusType.success)
            {
            }
        }
    }
}
