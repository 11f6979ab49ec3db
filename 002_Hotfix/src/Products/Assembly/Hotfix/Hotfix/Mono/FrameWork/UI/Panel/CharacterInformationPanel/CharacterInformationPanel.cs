/*
 * Shows one user character and turns its buttons into server calls that assign that character to a
 * role. Awake runs InitPanel(), which finds the widgets under "BG" and wires each button.
 * InitPanel(UserCharacter) then stores the character that every handler reads, so it must be
 * called before any button is clicked. Each action handler runs only while data.State is
 * CharacterState.待命 and starts a coroutine that sends a GET request built from Util.game, data.Id
 * and UserData.store.Id. Only on a success code does the coroutine change shared UserData state,
 * and it asks playercharacterManager to remove the previous holder's scene character and spawn the
 * new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using UnityEngine.Events;
using System.Linq;
using Hotfix;
using Model;
using UnityEngine.UI.Extensions;
using DG.Tweening;
using static Hotfix.IO;
using static Model.IO;

/// <summary>
/// 店员信息Panel
/// </summary>
public class CharacterInformationPanel : MonoBehaviour
{
    /// <summary>
    /// Set by InitPanel(UserCharacter) and null until then; every button handler and coroutine
    /// dereferences it.
    /// </summary>
    public UserCharacter data;//当前店员数据
    public TFTRadarChart radarchart;//雷达图
    public Button backbtn;//退出回退按钮
    public Image icon;//半身图
    public Image shopmanager;//头顶图标
    public Text nametext;//姓名
    public Text informationtext;//描述
    public Button setshopmanagerbtn;//设置为店长按钮
    public Button setDoorKeeperBtn;//设置为门卫
    public Button goContainerBtn;//前往展示柜
    public Button dismissal;//下班按钮
    public Button processerBtn;//前往后场按钮

    void Awake()
    {
        // Runs the parameterless InitPanel so lookups and listeners exist before a caller hands in
        // data; each call adds listeners again, so calling it twice would fire every handler twice
        // per click.
        InitPanel();
    }

    // Use this for initialization
    void Start()
    {

    }

    //组件初始化
    public void InitPanel()
    {
        // Each string list is a path of child names below this object; here the chart sits at
        // BG/RadarChart/RadarChartData.
        radarchart = GameUtil.GetChildComponent<TFTRadarChart>(this.gameObject, "BG", "RadarChart", "RadarChartData");
        backbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "BackBtn");
        icon = GameUtil.GetChildComponent<Image>(this.gameObject, "BG", "Icon", "Image");
        shopmanager = GameUtil.GetChildComponent<Image>(this.gameObject, "BG", "Icon", "ShopManager");
        nametext = GameUtil.GetChildComponent<Text>(this.gameObject, "BG", "Icon", "Name");
        informationtext = GameUtil.GetChildComponent<Text>(this.gameObject, "BG", "Information");
        setshopmanagerbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "SetShopManagerBtn");
        setDoorKeeperBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "SetDoorKeeperBtn");
        goContainerBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "GoContainerBtn");
        dismissal = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "DismissalBtn");
        processerBtn= GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "ProcesserBtn");

        //注册响应函数
        backbtn.onClick.AddListener(OnHidePanel);
        setshopmanagerbtn.onClick.AddListener(OnSetShopManagerBtn);
        setDoorKeeperBtn.onClick.AddListener(OnSetDoorKeeperBtn);
        goContainerBtn.onClick.AddListener(OnGoContainerBtn);
        dismissal.onClick.AddListener(OnDismissal);
        processerBtn.onClick.AddListener(OnProcesserBtn);

        //初始隐藏店长标识
        shopmanager.gameObject.SetActive(false);
    }

    //数据初始化
    public void InitPanel(UserCharacter data)
    {
        this.data = data;
    }

    //设置为店长
    public void OnSetShopManagerBtn()
    {
        // Only a character in CharacterState.待命 may be assigned; any other state shows a tips
        // window and sends no request. The four handlers below use the same gate.
        if (data.State == CharacterState.待命)
        {
            StartCoroutine(SetShopManager());
        }
        else
        {
            tipswindowManager.CreateTipsWindow("提示", "当前店员忙碌ing", "确认", "取消", null);
        }
    }

    //设置为门卫
    public void OnSetDoorKeeperBtn()
    {
        if (data.State == CharacterState.待命)
        {
            StartCoroutine(SetDoorKeeper());
        }
        else
        {
            tipswindowManager.CreateTipsWindow("提示", "当前店员忙碌ing", "确认", "取消", null);
        }
    }

    //前往储物柜
    public void OnGoContainerBtn()
    {
        if (data.State == CharacterState.待命)
        {
            StartCoroutine(GoContainer());
        }
        else
        {
            tipswindowManager.CreateTipsWindow("提示", "当前店员忙碌ing", "确认", "取消", null);
        }
    }

    //下班
    public void OnDismissal()
    {
        if (data.State == CharacterState.待命)
        {
            StartCoroutine(Dismissal());
        }
        else
        {
            tipswindowManager.CreateTipsWindow("提示", "当前店员忙碌ing", "确认", "取消", null);
        }
    }

    //前往后场
    public void OnProcesserBtn()
    {
        if (data.State == CharacterState.待命)
        {
            StartCoroutine(Processer());
        }
        else
        {
            tipswindowManager.CreateTipsWindow("提示", "当前店员忙碌ing", "确认", "取消", null);
        }
    }

    //设置为店长数据
    public IEnumerator SetShopManager()
    {
        // The query carries both ids, e.g. userCharacterId 5 and store 2 give
        // ".../shopManager?userCharacterId=5&storeId=2"; EscapeUriString then percent-encodes
        // characters not allowed in a URI.
        string url = Util.game + "/" + "shopManager?userCharacterId=" + data.Id + "&storeId=" + UserData.store.Id;//设置为店長接口
        url = Uri.EscapeUriString(url);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        // Network and HTTP errors are only logged; no local state changes and no tip is shown.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            // Any code other than success is ignored without a message, so client state changes
            // only after the server accepts.
            if (result.code == (int)StatusType.success)
            {
                //设置之前将旧店長移除
                if (UserData.store.Manager != null)
                {
                    // The previous manager is set back to idle and its scene character removed
                    // before reassignment, so the old character does not stay in the scene next to
                    // the new one.
                    UserData.store.Manager.State = CharacterState.待命;
                    playercharacterManager.RemoveStoreManagerCharacter(UserData.store.Manager.Id);
                }
                //设置数据
                data.State = CharacterState.店长;
                // The store now points at this character; the icon above its portrait is turned on
                // next.
                UserData.store.Manager = data;
                //刷新
                shopmanager.gameObject.SetActive(true);
                // The new manager is spawned at the position of the "Manager" child of the store
                // object for UserData.store.Slot.
                playercharacterManager.CreateStoreManagerCharacter(data, storeManager.GetStore(UserData.store.Slot).transform.Find("Manager").position);
                tipswindowManager.CreateTipsWindow("提示", "设置成功", "确认", "取消", null);
            }
        }
    }

    //设置为门卫数据
    public IEnumerator SetDoorKeeper()
    {
        string url = Util.game + "/" + "doorKeeper?userCharacterId=" + data.Id + "&storeId=" + UserData.store.Id;//设置为门卫接口
        url = Uri.EscapeUriString(url);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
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
                //设置之前将旧门卫移除
                if (UserData.store.DoorKeeper != null)
                {
                    // Same swap as for the manager: the old door keeper returns to idle and its
                    // scene character is removed first.
                    UserData.store.DoorKeeper.State = CharacterState.待命;
                    playercharacterManager.RemoveDoorKeeperCharacter(UserData.store.DoorKeeper.Id);
                }
                //设置数据
                data.State = CharacterState.迎宾;
                UserData.store.DoorKeeper = data;
                // Spawns at the store's "DoorKeeper" child; the portrait icon is not changed for
                // this role.
                playercharacterManager.CreateDoorKeeperCharacter(data, storeManager.GetStore(UserData.store.Slot).transform.Find("DoorKeeper").position);
                tipswindowManager.CreateTipsWindow("提示", "设置成功", "确认", "取消", null);
            }
        }
    }

    //前往储物柜
    public IEnumerator GoContainer()
    {
        // The target is always the first container in UserData.containers enumeration order; with
        // an empty collection ToList()[0] throws ArgumentOutOfRangeException before any request is
        // sent.
        string url = Util.game + "/" + "goContainer?userCharacterId=" + data.Id + "&storeId=" + UserData.store.Id + "&containerId=" + UserData.containers.Values.ToList()[0].Id;//前往储物柜接口
        url = Uri.EscapeUriString(url);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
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
                //设置之前将旧店员移除
                if (UserData.containers.Values.ToList()[0].UserCharacter != null)
                {
                    // The character already bound to that container is set to idle and its scene
                    // character removed before this one replaces it.
                    UserData.containers.Values.ToList()[0].UserCharacter.State = CharacterState.待命;
                    playercharacterManager.RemoveShopEmployeeCharacter(UserData.containers.Values.ToList()[0].UserCharacter.Id);
                }
                //设置数据
                data.State = CharacterState.后场;
                UserData.containers.Values.ToList()[0].UserCharacter = data;
                // The new character is placed at the "Pos" child of the shelf container object
                // found by the container's Id.
                playercharacterManager.CreateShopEmployeeCharacter(data, shelfcontainerManager.GetShelfContainer(UserData.containers.Values.ToList()[0].Id).transform.Find("Pos").position);
                tipswindowManager.CreateTipsWindow("提示", "设置成功", "确认", "取消", null);
            }
        }
    }

    //下班
    public IEnumerator Dismissal()
    {
        // On success this only sets data.State back to CharacterState.待命; no scene character is
        // removed and no tip is shown.
        string url = Util.game + "/" + "dismissal?userCharacterId=" + data.Id + "&storeId=" + UserData.store.Id;//下班接口
        url = Uri.EscapeUriString(url);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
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
                //设置数据
                data.State = CharacterState.待命;
            }
        }
    }

    //前往后场
    public IEnumerator Processer()
    {
        // Here storeId comes before userCharacterId in the query; the values are the same as in
        // the other calls.
        string url = Util.game + "/" + "processer?storeId=" + UserData.store.Id + "&userCharacterId=" + data.Id;//前往后场接口
        url = Uri.EscapeUriString(url);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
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
                //设置数据
                data.SubType = CharacterSubType.加工店员;
                // Both the sub type and the state change; unlike the other roles, no scene
                // character is created or removed.
                data.State = CharacterState.加工;
                tipswindowManager.CreateTipsWindow("提示", "设置成功", "确认", "取消", null);
            }
        }
    }

    //隐藏当前页面
    public void OnHidePanel()
    {
        // Closing goes through panelManager by panel type rather than deactivating this object
        // directly.
        panelManager.ClearPanel(PanelType.CharacterInformationPanel);
    }
}
