using Hotfix;
using Model;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using static Hotfix.IO;

public class CharacterSendBtn : MonoBehaviour
{
    public UserCharacter data;
    public Container container;
    public Character specialcustomer;
    public Image iconimage;
    public Text nametext;
    public Text statetext;
    public Button sendbtn;
    void Awake()
    {
        iconimage = GameUtil.GetChildComponent<Image>(this.gameObject, "Icon");
        nametext = GameUtil.GetChildComponent<Text>(this.gameObject, "Name");
        sendbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "SendBtn");
        statetext = GameUtil.GetChildComponent<Text>(this.gameObject, "State");
    }

    public void InitBtn(UserCharacter data ,int type)
    {
        this.data = data;
        nametext.text = data.Character.Name;
        InitRefresh();
        if (type == 1)
        {
            var comp = GameUtil.GetComponent<CharacterSendPanel>(panelManager.GetPanelInfo(PanelType.CharacterSendPanel).container);
            container = comp.data;
            sendbtn.onClick.AddListener(OnGoContainer);
        }
        else
        {
            var comp = GameUtil.GetComponent<SpecialCustomerSendPanel>(panelManager.GetPanelInfo(PanelType.SpecialCustomerSendPanel).container);
            specialcustomer = comp.data;
            sendbtn.onClick.AddListener(OnGoSpecialGuest);
        }
    }
    public void InitRefresh()
    {
    }


    public void OnGoContainer()
    {
        StartCoroutine(GoContainer(container.Id, data.Id));
    }
    public void OnGoSpecialGuest()
    {

    }

    public IEnumerator GoContainer(int containerId, int userCharacterId)
    {
        var url = Util.game+"/goContainer?" + "containerId=" + containerId+ "&userCharacterId=" + userCharacterId+"&storeId=" + UserData.store.Id;
        string uri = System.Uri.EscapeUriString(url);
        var webrequest = UnityWebRequest.Get(uri);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
        }
    }

    public IEnumerator GoSpecialGuest(string uuid, int userCharacterId)
    {
        var url = Util.game + "/goSpecialGuest?" + "uuid=" + uuid + "&userCharacterId=" + userCharacterId + "&storeId=" + UserData.store.Id;
        string uri = System.Uri.EscapeUriString(url);
        var webrequest = UnityWebRequest.Get(uri);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
        }
    }
}
