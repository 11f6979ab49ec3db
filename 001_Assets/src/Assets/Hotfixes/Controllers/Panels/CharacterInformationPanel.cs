using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;
using Model;
using Hotfix;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine.UI.Extensions;
using UnityEngine.Events;
using static Model.IO;
using static Hotfix.IO;
public class CharacterInformationPanel : MonoBehaviour
{
    public UserCharacter data;
    public TFTRadarChart radarchart;
    public Button backbtn;
    public Image icon;
    public Image shopmanager;
    public Text nametext;
    public Text informationtext;
    public Button setshopmanagerbtn;
    public Button setDoorKeeperBtn;
    public Button goContainerBtn;
    public Button dismissal;
    public Button processerBtn;
    void Awake()
    {
        InitPanel();
    }
    void Start()
    {

    }
    public void InitPanel()
    {
        radarchart = GameUtil.GetChildComponent<TFTRadarChart>(gameObject,"BG","RadarChart","RadarChartData");
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Icon", "Image");
        shopmanager = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Icon", "ShopManager");
        nametext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Icon", "Name");
        informationtext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Information");
        setshopmanagerbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "SetShopManagerBtn");
        setDoorKeeperBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "SetDoorKeeperBtn");
        goContainerBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "GoContainerBtn");
        dismissal = GameUtil.GetChildComponent<Button>(gameObject, "BG", "DismissalBtn");
        processerBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "ProcesserBtn");
        backbtn.onClick.AddListener(OnHidePanel);
        setshopmanagerbtn.onClick.AddListener(OnSetShopManagerBtn);
        setDoorKeeperBtn.onClick.AddListener(OnSetSetDoorKeeperBtn);
        goContainerBtn.onClick.AddListener(OnGoContainerBtn);
        dismissal.onClick.AddListener(OnDismissal);
        processerBtn.onClick.AddListener(OnProcesserBtn);
        shopmanager.gameObject.SetActive(false);
    }
    public void InitPanel(UserCharacter data)
    {
        this.data = data;
    }
    public void OnSetShopManagerBtn()
    {
        if (data.State == CharacterState.Wait)
        {
            StartCoroutine(SetShopManager());
        }
        else
        {
            tipswindowManager.CreateTipsWindow("提示", $"当前店员忙碌ing", "确认", "取消", null);
        }
    }
    public void OnSetSetDoorKeeperBtn()
    {
        if (data.State == CharacterState.Wait)
        {
            StartCoroutine(SetDoorKeeper());
        }
        else
        {
            tipswindowManager.CreateTipsWindow("提示", $"当前店员忙碌ing", "确认", "取消", null);
        }
    }

    public void OnGoContainerBtn()
    {
        if (data.State == CharacterState.Wait)
        {
            StartCoroutine(GoContainer());
        }
        else
        {
            tipswindowManager.CreateTipsWindow("提示", $"当前店员忙碌ing", "确认", "取消", null);
        }
    }

    public void OnDismissal()
    {
        if (data.State == CharacterState.Wait)
        {
            StartCoroutine(Dismissal());
        }
        else
        {
            tipswindowManager.CreateTipsWindow("提示", $"当前店员忙碌ing", "确认", "取消", null);
        }
    }

    public void OnProcesserBtn()
    {
        if (data.State == CharacterState.Wait)
        {
            StartCoroutine(Processer());
        }
        else
        {
            tipswindowManager.CreateTipsWindow("提示", $"当前店员忙碌ing", "确认", "取消", null);
        }
    }

    public IEnumerator SetShopManager()
    {
        var url = Util.game + "/shopManager?" + "userCharacterId=" + data.Id + "&storeId=" + UserData.store.Id;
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
                if (UserData.store.Manager!=null)
                {
                    UserData.store.Manager.State = CharacterState.Wait;
                    playercharacterManager.RemoveStoreManagerCharacter(UserData.store.Manager.Id);
                }
                data.State = CharacterState.ShopMaager;
                UserData.store.Manager = data;
                shopmanager.gameObject.SetActive(true);
                playercharacterManager.CreateStoreManagerCharacter(data, storeManager.GetStore(UserData.store.Slot).transform.Find("Manager").position);
                tipswindowManager.CreateTipsWindow("提示", $"设置成功", "确认", "取消", null);
            }
        }
    }

    public IEnumerator SetDoorKeeper()
    {
        var url = Util.game + "/doorKeeper?" + "userCharacterId=" + data.Id + "&storeId=" + UserData.store.Id;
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
                if (UserData.store.DoorKeeper != null)
                {
                    UserData.store.DoorKeeper.State = CharacterState.Wait;
                    playercharacterManager.RemoveDoorKeeperCharacter(UserData.store.DoorKeeper.Id);
                }
                data.State = CharacterState.DoorKeeper;
                UserData.store.DoorKeeper = data;
                playercharacterManager.CreateDoorKeeperCharacter(data, storeManager.GetStore(UserData.store.Slot).transform.Find("DoorKeeper").position);
                tipswindowManager.CreateTipsWindow("提示", $"设置成功", "确认", "取消", null);
            }
        }
    }
    public IEnumerator GoContainer()
    {
        var url = Util.game + "/goContainer?" + "userCharacterId=" + data.Id + "&storeId=" + UserData.store.Id + "&containerId="+ UserData.containers.Values.ToList()[0].Id;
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
                if (UserData.containers.Values.ToList()[0].UserCharacter != null)
                {
                    UserData.containers.Values.ToList()[0].UserCharacter.State = CharacterState.Wait;
                    playercharacterManager.RemoveShopEmployeeCharacter(UserData.containers.Values.ToList()[0].UserCharacter.Id);
                }

                data.State = CharacterState.Sale;
                UserData.containers.Values.ToList()[0].UserCharacter = data;
                playercharacterManager.CreateShopEmployeeCharacter(data, shelfcontainerManager.GetShelfContainer(UserData.containers.Values.ToList()[0].Id).transform.Find("Pos").position);
                tipswindowManager.CreateTipsWindow("提示", $"设置成功", "确认", "取消", null);
            }
        }
    }

    public IEnumerator Dismissal()
    {
        var url = Util.game + "/dismissal?" + "userCharacterId=" + data.Id + "&storeId=" + UserData.store.Id;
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
                data.State = CharacterState.Wait;
            }
        }
    }
    public IEnumerator Processer()
    {
        var url = Util.game + "/processer?" + "storeId=" + UserData.store.Id+"&userCharacterId="+data.Id;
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
                data.SubType = CharacterSubType.BagManager;
                data.State = CharacterState.BagManager;
                tipswindowManager.CreateTipsWindow("提示", $"设置成功", "确认", "取消", null);
            }
        }
    }
    public void OnHidePanel()
    {
        panelManager.ClearPanel(PanelType.CharacterInformationPanel);
    }
}
