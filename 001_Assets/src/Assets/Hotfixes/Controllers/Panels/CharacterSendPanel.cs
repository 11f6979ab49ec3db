using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Hotfix;
using Model;
using UnityEngine.Events;
using UnityEngine.Networking;
using Newtonsoft.Json;
using static Hotfix.IO;
public class CharacterSendPanel : MonoBehaviour
{
    public Container data;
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
        removebtn.onClick.AddListener(OnBackContainer);
        backbtn.onClick.AddListener(OnHidePanel);
        panel1.SetActive(true);
        panel2.SetActive(false);

    }
    void Start()
    {

    }
    private void Update()
    {
        
    }
    public void InitPanel(Container data)
    {
        this.data = data;
        InitRefresh();
    }
    public void InitRefresh()
    {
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
        foreach (var container in Content.transform)
        {
            GameUtil.GetComponent<CharacterSendBtn>(((Transform)container).gameObject).InitRefresh();
        }
    }

    public void OnBackContainer()
    {
        StartCoroutine(BackContainer());
    }

    public IEnumerator BackContainer()
    {
        var url = Util.game + "/backContainer?" + "containerId=" + data.Id + "&storeId=" + UserData.store.Id;
        string uri = System.Uri.EscapeUriString(url);
        var webrequest = UnityWebRequest.Get(uri);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == 1)
            {
                data.UserCharacter.State = CharacterState.Wait;
                playercharacterManager.RemoveShopEmployeeCharacter(data.UserCharacter.Id);
                data.UserCharacter = null;
                InitRefresh();
            }
        }
    }
    public void OnHidePanel()
    {
        panelManager.ClearPanel(PanelType.CharacterSendPanel);
    }
}
