using Assets.Hotfix.Fly;
using DG.Tweening;
using Hotfix;
using Http;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class MainPanel:MonoBehaviour
{
    public bool isInit;
    public List<Report> reportList;
    public int characterId;
    public int buildingId;
    public int layer;
    public Building data;
    public List<GameObject> storePosList;
    public List<string> reportStringList;
    public int actionValue;
    public int actionMaxValue;
    public bool isActionValue;
    public Vector3 startPos;
    public Vector3[] targetPos;

    public List<StoreModel> storeModelList;
    public Vector2 pos;
    public Coroutine coroutine1;
    public Coroutine coroutine2;


    //UP

    public Image goldimage;
    public Text nameText;
    public Text levelText;
    public Text goldText;
    public Text goldText2;
    Vector2 goldText2OriPos;
    public Text moneyText;
    public Image expImage;
    public Button report;
    public Image reportBigBG;
    public GameObject reportContent;
    public Button moneyBtn;

    //ActionSlider

    public Slider actionSlider;
    public Text actionSliderText;
    public Image actionSliderTimer;
    public Image actionSliderTimerBg;
    public Text actionSliderTimerText;
    public Text actionSliderPlusText;
    public Button ActionBtn;

    //ScrollView

    public Button f1Btn;
    public Button f2Btn;
    public Button f3Btn;
    public Button f4Btn;

    //Leaflets

    public Text leafletsText;
    public Text leafletsTimerText;
    public Image leafletsTimerImageBg;
    public Image leafletsTimerImage;
    public Button leafletsButton;
    public int leafletsMax;
    public bool isLeaflet;
    public Coroutine coroutine;

    //Down

    public Button backBtn;
    public Button decorateBtn;
    public Button backpackBtn;
    public Button characterBtn;
    public Transform Down;

    public GameObject map;

    public List<CustomerCharacter> customerList;

    //Guide

    public Image mask;
    public Image guide1;
    public Image guide2;
    void Awake()
    {
        InitPanel();
    }
    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
        if (UserData.guideId == 0)
        {
            Hotfix.IO.commandManager.AddCommands(UniversalData.universaldata[1]);
        }
        Hotfix.IO.audioManager.PlayAudio("商铺背景音乐", true, Model.IO.audioSource);
    }

    public void StartGuide()
    {
        if (UserData.guideId == 0)
        {
            mask.gameObject.SetActive(true);
            guide1.gameObject.SetActive(true);
            Model.IO.guideManager.SetTarget(guide1, mask);
        }
        else if (UserData.guideId == 1)
        {
            mask.gameObject.SetActive(false);
            guide1.gameObject.SetActive(false);
            Hotfix.IO.commandManager.AddCommands(UniversalData.universaldata[2]);
        }
        else if (UserData.guideId == 2)
        {
            mask.gameObject.SetActive(true);
            Model.IO.guideManager.SetTarget(decorateBtn.image, mask);
        }
        else if (UserData.guideId == 3)
        {
            mask.gameObject.SetActive(false);
            Hotfix.IO.panelManager.ClearPanel(PanelType.DecoratePanel);
            Hotfix.IO.commandManager.AddCommands(UniversalData.universaldata[3]);
        }
        else if (UserData.guideId == 4)
        {
            mask.gameObject.SetActive(true);
            Model.IO.guideManager.SetTarget(backpackBtn.image, mask);
        }
        else if (UserData.guideId == 5)
        {
            mask.gameObject.SetActive(false);
            Hotfix.IO.panelManager.ClearPanel(PanelType.BackpackPanel);
            Hotfix.IO.panelManager.ClearPanel(PanelType.QuickBuyPanel);
            Hotfix.IO.commandManager.AddCommands(UniversalData.universaldata[4]);
        }
        else if (UserData.guideId == 7)
        {
            mask.gameObject.SetActive(false);
            Camera.main.transform.position = new Vector3(39, 5, -10);
            Hotfix.IO.commandManager.AddCommands(UniversalData.universaldata[5]);
        }
        else if (UserData.guideId == 8)
        {
            mask.gameObject.SetActive(true);
            Camera.main.transform.position = new Vector3(39, 5, -10);
            Model.IO.guideManager.SetTarget(guide2, mask);
        }
        else if (UserData.guideId == 9)
        {
            mask.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsPointerOverGameObject())
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        pos = Input.GetTouch(0).position;
                    }
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        if (Input.GetTouch(0).position==pos)
                        {
                            Collider2D[] cols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Clickable"));
                            if (cols.Length != 0)
                            {
                                if (cols[0].tag == "Store")
                                {
                                    StoreModel storeModel = cols[0].gameObject.GetComponent<StoreModel>();
                                    if (storeModel.data.User == null)
                                    {
                                        GameUtil.GetComponent<CreateStorePanel>(Hotfix.IO.panelManager.OpenPanel(PanelType.CreateStorePanel).container).InitPanel(buildingId, layer, storeModel.data.Slot);
                                    }
                                }
                            }
                        }
                        
                    }
                }
            }
            else
            {
                if (Input.GetMouseButtonUp(0))
                {
                    Collider2D[] cols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Clickable"));
                    if (cols.Length != 0)
                    {
                        if (cols[0].tag == "Store")
                        {
                            StoreModel storeModel = cols[0].gameObject.GetComponent<StoreModel>();
                            if (storeModel.data.User == null)
                            {
                                GameUtil.GetComponent<CreateStorePanel>(Hotfix.IO.panelManager.OpenPanel(PanelType.CreateStorePanel).container).InitPanel(buildingId, layer, storeModel.data.Slot);
                            }
                        }
                    }
                }
            }
            
        }
        if (UserData.store == null)
        {
            return;
        }
        foreach (var item in UserData.userCharacterDict.Values)
        {
            if (item.WorkTimer >= item.Character.WorkTime)
            {
                item.WorkTimer = 0;
                item.Working = false;
                StartCoroutine(UseCharactered(item.Character.CharacterType, item.Character.Level));
            }
        }
        if (!IsPointerOverGameObject())
        {
            if (Application.platform == RuntimePlatform.Android)
            {

                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        pos = Input.GetTouch(0).position;
                    }
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {

                        if (Input.GetTouch(0).position == pos)
                        {
                            Collider2D[] cols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Clickable"));
                            if (cols.Length != 0)
                            {
                                foreach (var item in cols)
                                {
                                    #region 金币

                                    if (item.tag == "Gold")
                                    {
                                        Umeng.Analytics.Event("gainGold");
                                        GameObject go = Model.IO.assetManager.LoadGameObject("GoldBtn", true, Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.transform, true, Model.AssetType.UIPrefab, Model.AssetType.UI);
                                        Gold gold = item.gameObject.GetComponent<Gold>();
                                        Vector2 _localPoint = Vector2.zero;
                                        RectTransformUtility.ScreenPointToLocalPointInRectangle(Model.IO.gui.transform as RectTransform, Camera.main.WorldToScreenPoint(cols[0].transform.localPosition), null, out _localPoint);
                                        go.transform.localPosition = _localPoint;
                                        DOTween.To(() => go.transform.position, x => go.transform.position = x, goldimage.transform.position, 0.5f).SetEase(Ease.OutElastic).OnComplete(() =>
                                        {
                                            goldText2.color = new Color(1, 1, 1, 1);
                                            goldText2.rectTransform.anchoredPosition = goldText2OriPos;
                                            goldText2.text = "+" + gold.gold;
                                            DOTween.To(() => goldText2.color, x => goldText2.color = x, new Color(1, 1, 1, 0), 3f).SetEase(Ease.OutElastic).OnComplete(() =>
                                            {
                                            });
                                            DOTween.To(() => goldText2.rectTransform.anchoredPosition, x => goldText2.rectTransform.anchoredPosition = x, new Vector2(goldText2.rectTransform.anchoredPosition.x, goldText2.rectTransform.anchoredPosition.y + 50f), 3f).SetEase(Ease.OutElastic).OnComplete(() =>
                                            {
                                            });
                                            GameUtil.SafeDestroy(go);
                                        });
                                        GameUtil.SafeDestroy(item.gameObject);
                                        UserData.user.Gold += gold.gold;
                                        InitRefresh();
                                    }

                                    #endregion

                                    #region 垃圾桶

                                    else if (item.tag == "Rubbish")
                                    {
                                        isActionValue = false;
                                        if (actionValue <= 0)
                                        {
                                            Model.IO.tips2Manager.CreateTips2("体力不够了", null);
                                            return;
                                        }
                                        GameUtil.GetComponent<RubbishModel>(item.gameObject).OnAddCleanValue();
                                        actionValue -= 3;
                                        actionSlider.value = ((float)actionValue / (float)actionMaxValue) * 100;
                                        actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
                                        UserData.user.Exp += 1;
                                    }

                                    #endregion

                                    #region 顾客

                                    else if (item.tag == "Customer")
                                    {
                                        CustomerCharacter characterControler = item.gameObject.GetComponentInParent<CustomerCharacter>();
                                        characterControler.PlayeAudio("点击提示音");
                                        if (characterControler.isEnterStore)
                                        {
                                            if (characterControler.isMyStore)
                                            {
                                                if (!characterControler.isBuy)
                                                {
                                                    isActionValue = false;
                                                    if (actionValue == 0)
                                                    {
                                                        return;
                                                    }
                                                    if (UserData.userItemDict.Values.Count > 0 && UserData.shelfDict.Values.Count > 0)
                                                    {
                                                        UserItem itemC = UserData.userItemDict.Values.ToList()[UnityEngine.Random.Range(0, UserData.userItemDict.Values.Count)];
                                                        itemC.Amount--;
                                                        if (itemC.Amount <= 0)
                                                        {
                                                            UserData.userItemDict.Remove(itemC.Id);
                                                        }
                                                        actionValue -= 1;
                                                        actionSlider.value = ((float)actionValue / (float)actionMaxValue) * 100;
                                                        actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
                                                        characterControler.BuyItem();
                                                        GameObject goo = Model.IO.assetManager.LoadGameObject("Gold", false, true, Model.AssetType.Prefab);
                                                        goo.transform.position = characterControler.transform.position;
                                                        Gold gold = goo.gameObject.AddComponent<Gold>();
                                                        int price = itemC.Item.SalePrice;
                                                        bool lowStock = true;
                                                        if (UserData.userItemDict.Values.Count <= 5)
                                                        {
                                                            foreach (var item1 in UserData.userItemDict.Values)
                                                            {
                                                                if (item1.Amount >= 5)
                                                                {
                                                                    lowStock = false;
                                                                }
                                                            }
                                                        }
                                                        if (lowStock && UserData.user.Gold <= 1000)
                                                        {
                                                            price += price;
                                                            InitRefresh();
                                                        }
                                                        gold.gold = price;
                                                        UserData.user.Exp += itemC.Item.EXP;
                                                        ((MainPanel)Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent("MainPanel")).ShowReport("交易了一位顾客");
                                                        if (UserData.user.Exp >= UserData.explistList[UserData.user.Level - 1].Exp)
                                                        {
                                                            UserData.user.Level += 1;
                                                            UserData.user.Exp = 0;
                                                            Model.IO.tips2Manager.CreateTips2("等级提升了", null);
                                                            ((MainPanel)Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent("MainPanel")).ShowReport("等级提升了");
                                                            if (UserData.user.Level == 2)
                                                            {
                                                                UserData.guideId = 7;
                                                                Hotfix.IO.gamedataManager.SaveUserData("user");
                                                                StartGuide();
                                                            }
                                                        }
                                                        Model.IO.tipsManager.CreateTips("+" + itemC.Item.EXP, null);
                                                        InitRefresh();

                                                    }
                                                    else
                                                    {
                                                        Model.IO.tips2Manager.CreateTips2("货品不足", null);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                characterControler.ShowDialog("已经在交易啦", false);
                                            }
                                        }
                                        else
                                        {
                                            if (UserData.user.Leaflets == 0)
                                            {
                                                Model.IO.tips2Manager.CreateTips2("传单不够了", null);
                                                characterControler.ShowDialog("你在做什么?", false);
                                                return;
                                            }
                                            if (characterControler.isEnd)
                                            {
                                                characterControler.ShowDialog("我买完啦,我不要了", false);
                                                return;
                                            }
                                            if (characterControler.isFlyer)
                                            {
                                                characterControler.ShowDialog("已经发过了,我不要了", false);
                                                return;
                                            }
                                            GameObject leaflet = new GameObject("leaflet", typeof(LeafletObject));
                                            leaflet.GetComponent<LeafletObject>().Fly(characterControler.transform);
                                            isLeaflet = false;
                                            UserData.user.Leaflets -= 1;
                                            leafletsText.text = UserData.user.Leaflets + " / " + leafletsMax;
                                            ((MainPanel)Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent("MainPanel")).ShowReport("发了一张传单出去");
                                            if (UserData.user.Leaflets == leafletsMax - 1)
                                            {
                                                if (coroutine != null)
                                                {
                                                    StopCoroutine(coroutine);
                                                }
                                                coroutine = StartCoroutine(LeafletsTimer());
                                            }
                                            if (characterControler.reportData.SlotIndex == UserData.store.Slot)
                                            {
                                                characterControler.ShowDialog("这个还挺好的，我去啦", true);
                                                characterControler.isFlyer = true;
                                                return;
                                            }

                                            else
                                            {
                                                if (UnityEngine.Random.Range(0, 10) > 0)
                                                {
                                                    characterControler.ShowDialog("这个还挺好的，我去啦", true);
                                                    characterControler.EnterMyStore();
                                                }
                                                else
                                                {
                                                    characterControler.ShowDialog("我不喜欢，我不去", false);
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region UP

                                    else
                                    {
                                        if (item.tag == "UP")
                                        {
                                            StoreModel storeModel = item.transform.parent.gameObject.GetComponent<StoreModel>();
                                            if (storeModel.data.User == null)
                                            {
                                                return;
                                            }
                                            if (storeModel.data.User.Id == UserData.user.Id)
                                            {
                                                Hotfix.IO.panelManager.OpenPanel(PanelType.UPPanel);
                                            }
                                        }

                                    }

                                    #endregion
                                }
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                if (Input.GetMouseButtonUp(0))
                {
                    Collider2D[] cols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Clickable"));
                    if (cols.Length != 0)
                    {
                        foreach (var item in cols)
                        {
                            #region 金币

                            if (item.tag == "Gold")
                            {
                                Umeng.Analytics.Event("gainGold");
                                GameObject go = Model.IO.assetManager.LoadGameObject("GoldBtn", true, Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.transform, true, Model.AssetType.UIPrefab, Model.AssetType.UI);
                                Gold gold = item.gameObject.GetComponent<Gold>();
                                Vector2 _localPoint = Vector2.zero;
                                RectTransformUtility.ScreenPointToLocalPointInRectangle(Model.IO.gui.transform as RectTransform, Camera.main.WorldToScreenPoint(cols[0].transform.localPosition), null, out _localPoint);
                                go.transform.localPosition = _localPoint;
                                DOTween.To(() => go.transform.position, x => go.transform.position = x, goldimage.transform.position, 0.5f).SetEase(Ease.OutElastic).OnComplete(() =>
                                {
                                    goldText2.color = new Color(1, 1, 1, 1);
                                    goldText2.rectTransform.anchoredPosition = goldText2OriPos;
                                    goldText2.text = "+" + gold.gold;
                                    DOTween.To(() => goldText2.color, x => goldText2.color = x, new Color(1, 1, 1, 0), 3f).SetEase(Ease.OutElastic).OnComplete(() =>
                                    {
                                    });
                                    DOTween.To(() => goldText2.rectTransform.anchoredPosition, x => goldText2.rectTransform.anchoredPosition = x, new Vector2(goldText2.rectTransform.anchoredPosition.x, goldText2.rectTransform.anchoredPosition.y + 50f), 3f).SetEase(Ease.OutElastic).OnComplete(() =>
                                    {
                                    });
                                    GameUtil.SafeDestroy(go);
                                });
                                GameUtil.SafeDestroy(item.gameObject);
                                UserData.user.Gold += gold.gold;
                                InitRefresh();
                            }

                            #endregion

                            #region 垃圾桶

                            else if (item.tag == "Rubbish")
                            {
                                isActionValue = false;
                                if (actionValue <= 0)
                                {
                                    Model.IO.tips2Manager.CreateTips2("体力不够了", null);
                                    return;
                                }
                                GameUtil.GetComponent<RubbishModel>(item.gameObject).OnAddCleanValue();
                                actionValue -= 3;
                                actionSlider.value = ((float)actionValue / (float)actionMaxValue) * 100;
                                actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
                            }

                            #endregion

                            #region 顾客

                            else if (item.tag == "Customer")
                            {
                                CustomerCharacter characterControler = item.gameObject.GetComponentInParent<CustomerCharacter>();
                                characterControler.PlayeAudio("点击提示音");
                                if (characterControler.isEnterStore)
                                {
                                    if (characterControler.isMyStore)
                                    {
                                        if (!characterControler.isBuy)
                                        {
                                            isActionValue = false;
                                            if (actionValue == 0)
                                            {
                                                return;
                                            }
                                            if (UserData.userItemDict.Values.Count > 0 && UserData.shelfDict.Values.Count > 0)
                                            {
                                                UserItem itemC = UserData.userItemDict.Values.ToList()[UnityEngine.Random.Range(0, UserData.userItemDict.Values.Count)];
                                                itemC.Amount--;
                                                if (itemC.Amount <= 0)
                                                {
                                                        UserData.userItemDict.Remove(itemC.Id);
                                                }
                                                actionValue -= 1;
                                                actionSlider.value = ((float)actionValue / (float)actionMaxValue) * 100;
                                                actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
                                                characterControler.BuyItem();
                                                GameObject goo = Model.IO.assetManager.LoadGameObject("Gold", false, true, Model.AssetType.Prefab);
                                                goo.transform.position = characterControler.transform.position;
                                                Gold gold = goo.gameObject.AddComponent<Gold>();
                                                int price = itemC.Item.SalePrice;
                                                bool lowStock = true;
                                                if (UserData.userItemDict.Values.Count <= 5)
                                                {
                                                    foreach (var item1 in UserData.userItemDict.Values)
                                                    {
                                                        if (item1.Amount >= 5)
                                                        {
                                                            lowStock = false;
                                                        }
                                                    }
                                                }
                                                if (lowStock && UserData.user.Gold <= 1000)
                                                {
                                                    price += price;
                                                    InitRefresh();
                                                }
                                                gold.gold = price;
                                                UserData.user.Exp += itemC.Item.EXP;
                                                if (UserData.user.Exp >= UserData.explistList[UserData.user.Level - 1].Exp)
                                                {
                                                    UserData.user.Level += 1;
                                                    UserData.user.Exp = 0;
                                                    Model.IO.tips2Manager.CreateTips2("等级提升了", null);
                                                    if (UserData.user.Level == 2)
                                                    {
                                                        UserData.guideId = 7;
                                                        Hotfix.IO.gamedataManager.SaveUserData("user");
                                                        StartGuide();
                                                    }
                                                }
                                                Model.IO.tipsManager.CreateTips("+" + itemC.Item.EXP, null);
                                                InitRefresh();

                                            }
                                            else
                                            {
                                                Model.IO.tips2Manager.CreateTips2("货品不足", null);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        characterControler.ShowDialog("已经在交易啦", false);
                                    }
                                }
                                else
                                {
                                    if (UserData.user.Leaflets == 0)
                                    {
                                        Model.IO.tips2Manager.CreateTips2("传单不够了", null);
                                        characterControler.ShowDialog("你在做什么?", false);
                                        return;
                                    }
                                    if (characterControler.isEnd)
                                    {
                                        characterControler.ShowDialog("我买完啦,我不要了", false);
                                        return;
                                    }
                                    if (characterControler.isFlyer)
                                    {
                                        characterControler.ShowDialog("已经发过了,我不要了", false);
                                        return;
                                    }
                                    GameObject leaflet = new GameObject("leaflet", typeof(LeafletObject));
                                    leaflet.GetComponent<LeafletObject>().Fly(characterControler.transform);
                                    isLeaflet = false;
                                    UserData.user.Leaflets -= 1;
                                    leafletsText.text = UserData.user.Leaflets + " / " + leafletsMax;
                                    ((MainPanel)Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent("MainPanel")).ShowReport("发了一张传单出去");
                                    if (UserData.user.Leaflets == leafletsMax - 1)
                                    {
                                        if (coroutine != null)
                                        {
                                            StopCoroutine(coroutine);
                                        }
                                        coroutine = StartCoroutine(LeafletsTimer());
                                    }
                                    if (characterControler.reportData.SlotIndex == UserData.store.Slot)
                                    {
                                        characterControler.ShowDialog("这个还挺好的，我去啦", true);
                                        characterControler.isFlyer = true;
                                        return;
                                    }

                                    else
                                    {
                                        if (UnityEngine.Random.Range(0, 10) > 0)
                                        {
                                            characterControler.ShowDialog("这个还挺好的，我去啦", true);
                                            characterControler.EnterMyStore();
                                        }
                                        else
                                        {
                                            characterControler.ShowDialog("我不喜欢，我不去", false);
                                        }
                                    }
                                }
                            }

                            #endregion

                            #region UP

                            else
                            {
                                if (item.tag == "UP")
                                {
                                    StoreModel storeModel = item.transform.parent.gameObject.GetComponent<StoreModel>();
                                    if (storeModel.data.User == null)
                                    {
                                        return;
                                    }
                                    if (storeModel.data.User.Id == UserData.user.Id)
                                    {
                                        Hotfix.IO.panelManager.OpenPanel(PanelType.UPPanel);
                                    }
                                }

                            }

                            #endregion
                        }
                    }
                }
            }
            
        }
    }

    public IEnumerator UseCharactered(int type, int level)
    {
        string url = System.Uri.EscapeUriString(Model.Util.game + "/useCharactered?storeId=" + UserData.store.Id + "&index=" + type + "&level=" + level);

        UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonResult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

            if (jsonResult.code == 1)
            {

                UserData.store.UseCharacterLevel = jsonResult.info.ToString();
                InitRefresh();
                Hotfix.IO.playercharacterManager.RemoveShopEmployeeCharacter(UserData.userCharacterDict[UserData.characterDict[type][level-1].CharacterType].Id);
                Hotfix.IO.panelManager.ClearPanel(PanelType.CharacterDetailPanel);
            }
            else
            {
                Model.IO.tipswindowManager.CreateTipsWindow("提示", jsonResult.info.ToString(), "确认", "取消", null);
            }
        }
    }

    public void InitPanel()
    {
        reportStringList = new List<string>();
        customerList = new List<CustomerCharacter>();
        reportList = new List<Report>();
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "UP", "Name", "Name");
        levelText = GameUtil.GetChildComponent<Text>(gameObject, "UP", "Level", "Level");
        goldText = GameUtil.GetChildComponent<Text>(gameObject, "UP", "Gold", "Gold");
        goldText2 = GameUtil.GetChildComponent<Text>(gameObject, "UP", "Gold", "Gold2");
        goldText2.color = new Color(1, 1, 1, 0);
        goldText2OriPos = goldText2.rectTransform.anchoredPosition;
        moneyText = GameUtil.GetChildComponent<Text>(gameObject, "UP", "Money", "Money");
        expImage = GameUtil.GetChildComponent<Image>(gameObject, "UP", "Icon", "Exp");
        moneyBtn = GameUtil.GetChildComponent<Button>(gameObject, "UP", "Money", "MoneyBtn");
        moneyBtn.onClick.AddListener(OnMoneyBtn);
        f1Btn = GameUtil.GetChildComponent<Button>(gameObject, "Scroll View", "Viewport", "Content", "1FBtn");
        f2Btn = GameUtil.GetChildComponent<Button>(gameObject, "Scroll View", "Viewport", "Content", "2FBtn");
        f3Btn = GameUtil.GetChildComponent<Button>(gameObject, "Scroll View", "Viewport", "Content", "3FBtn");
        f4Btn = GameUtil.GetChildComponent<Button>(gameObject, "Scroll View", "Viewport", "Content", "4FBtn");
        report = GameUtil.GetChildComponent<Button>(gameObject, "Report");
        reportBigBG = GameUtil.GetChildComponent<Image>(gameObject, "Report", "Scroll View");
        reportContent = GameUtil.GetChildGameObject(gameObject, "Report", "Scroll View", "Viewport", "Content");
        report.onClick.AddListener(OnReportBtn);
        ActionBtn = GameUtil.GetChildComponent<Button>(gameObject, "ActionSlider", "ActionBtn");
        ActionBtn.onClick.AddListener(OnActionBtn);
        goldimage = GameUtil.GetChildComponent<Image>(gameObject, "UP", "Gold", "Image");
        leafletsText = GameUtil.GetChildComponent<Text>(gameObject, "Leaflets", "RawImage", "LeafletsText");
        leafletsTimerText = GameUtil.GetChildComponent<Text>(gameObject, "Leaflets", "Text2");
        leafletsTimerText.gameObject.SetActive(false);
        leafletsTimerImageBg = GameUtil.GetChildComponent<Image>(gameObject, "Leaflets", "ImageBg");
        leafletsTimerImageBg.gameObject.SetActive(false);
        leafletsTimerImageBg.transform.parent.gameObject.SetActive(false);
        leafletsTimerImage = GameUtil.GetChildComponent<Image>(gameObject, "Leaflets", "Image");
        leafletsTimerImage.gameObject.SetActive(false);
        leafletsButton = GameUtil.GetChildComponent<Button>(gameObject, "Leaflets");
        leafletsButton.onClick.AddListener(OnLeafletsButton);
        decorateBtn = GameUtil.GetChildComponent<Button>(gameObject, "Down", "DecorateBtn");

        decorateBtn.onClick.AddListener(OnDecorateBtn);

        backpackBtn = GameUtil.GetChildComponent<Button>(gameObject, "Down", "BackpackBtn");

        backpackBtn.onClick.AddListener(OnBackpackBtn);

        characterBtn = GameUtil.GetChildComponent<Button>(gameObject, "Down", "CharacterBtn");

        characterBtn.onClick.AddListener(OnCharacterBtn);

        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "BackBtn");
        backBtn.onClick.AddListener(OnBackBtn);
        actionSlider = GameUtil.GetChildComponent<Slider>(gameObject, "ActionSlider");
        actionSlider.gameObject.SetActive(false);
        actionSliderText = GameUtil.GetChildComponent<Text>(gameObject, "ActionSlider", "Text");
        actionSliderTimer = GameUtil.GetChildComponent<Image>(gameObject, "ActionSlider", "Image");
        actionSliderTimer.gameObject.SetActive(false);
        actionSliderTimerBg = GameUtil.GetChildComponent<Image>(gameObject, "ActionSlider", "ImageBg");
        actionSliderTimerBg.gameObject.SetActive(false);
        actionSliderTimerText = GameUtil.GetChildComponent<Text>(gameObject, "ActionSlider", "Text2");
        actionSliderTimerText.gameObject.SetActive(false);
        actionSliderPlusText = GameUtil.GetChildComponent<Text>(gameObject, "ActionSlider", "Fill Area", "Fill", "Text");
        actionSliderPlusText.color = new Color(1, 1, 1, 0);
        f1Btn.onClick.AddListener(OnEnter1Floor);
        f2Btn.onClick.AddListener(OnEnter2Floor);
        f3Btn.onClick.AddListener(OnEnter3Floor);
        f4Btn.onClick.AddListener(OnEnter4Floor);
        map = GameUtil.GetGameObjectConvertedToTag("Map");
        startPos = GameUtil.GetGameObjectConvertedToName("StartPos").transform.position;
        targetPos = new Vector3[6];
        targetPos[0] = GameUtil.GetGameObjectConvertedToName("TargetPos1").transform.position;
        targetPos[1] = GameUtil.GetGameObjectConvertedToName("TargetPos2").transform.position;
        targetPos[2] = GameUtil.GetGameObjectConvertedToName("TargetPos3").transform.position;
        targetPos[3] = GameUtil.GetGameObjectConvertedToName("TargetPos4").transform.position;
        targetPos[4] = GameUtil.GetGameObjectConvertedToName("TargetPos5").transform.position;
        targetPos[5] = GameUtil.GetGameObjectConvertedToName("TargetPos6").transform.position;
        Down = GameUtil.GetChildComponent<Transform>(gameObject, "Down");
        Down.gameObject.SetActive(false);
        mask = GameUtil.GetChildComponent<Image>(gameObject, "Mask");
        guide1 = GameUtil.GetChildComponent<Image>(gameObject, "Guide1");
        guide2 = GameUtil.GetChildComponent<Image>(gameObject, "Guide2");
        StartCoroutine(StartActionValue());
        StartCoroutine(WorkTimer());
        StartCoroutine(StoreSync());
        report.gameObject.SetActive(false);
    }

    /// <summary>
    /// 工作计时器
    /// </summary>
    /// <returns></returns>
    public IEnumerator WorkTimer()
    {
        yield return new WaitForSeconds(1);
        foreach (var item in UserData.userCharacterDict.Values)
        {
            if (item.Working)
            {
                item.WorkTimer += 1;
            }
        }
        yield return StartCoroutine(WorkTimer());
    }

    /// <summary>
    /// 传单计时器
    /// </summary>
    /// <returns></returns>
    public IEnumerator LeafletsTimer()
    {
        if (!isLeaflet)
        {
            if (UserData.user.Leaflets >= leafletsMax)
            {
                isLeaflet = true;
                coroutine = null;
                yield break;
            }
            else
            {
                leafletsTimerImage.fillAmount = 1;
                leafletsTimerImage.gameObject.SetActive(true);
                float temp = 0f;
                while (temp < 10f)
                {
                    yield return new WaitForSeconds(Time.deltaTime);
                    temp += Time.deltaTime;
                    leafletsTimerImage.fillAmount = 1 - temp / 10F;
                    leafletsTimerText.text = (10 - temp).ToString("0.0");
                }
                temp = 0f;
                leafletsTimerImage.gameObject.SetActive(false);
                leafletsTimerImageBg.gameObject.SetActive(false);
                leafletsTimerText.gameObject.SetActive(false);
                UserData.user.Leaflets += 1;
                leafletsText.text = UserData.user.Leaflets + " / " + leafletsMax;
                Umeng.Analytics.Event("GainLeaflets");
            }
        }
        else
        {
            coroutine = null;
            yield break;
        }
        coroutine = StartCoroutine(LeafletsTimer());
    }

    /// <summary>
    /// 体力值
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartActionValue()
    {
        if (!isActionValue)
        {
            if (actionValue >= actionMaxValue)
            {
                yield return new WaitForSeconds(1);
            }
            else
            {
                actionSliderTimer.fillAmount = 0f;
                float temp = 0f;
                while (temp < 8f)
                {
                    yield return new WaitForSeconds(Time.deltaTime);
                    temp += Time.deltaTime;
                    actionSliderTimer.fillAmount = temp / 8F;
                    actionSliderTimerText.text = (1 - temp).ToString("0.0");
                }
                temp = 0f;
                actionSliderTimer.gameObject.SetActive(false);
                actionSliderTimerBg.gameObject.SetActive(false);
                actionSliderTimerText.gameObject.SetActive(false);
                actionValue += 1;
                actionSlider.value = ((float)actionValue / (float)actionMaxValue) * 100;
                actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
                actionSliderPlusText.color = new Color(0.5f, 0.8f, 0.5f, 1);
                DOTween.To(() => actionSliderPlusText.color, x => actionSliderPlusText.color = x, new Color(0.5f, 0.8f, 0.5f, 0), 5f).SetEase(Ease.OutElastic).OnComplete(() =>
                {
                });
            }   
        }
        else
        {
            yield return new WaitForSeconds(1);
        }
        yield return StartCoroutine(StartActionValue());
    }

    public void InitPanel(Building data)
    {
        actionValue = 15;
        actionMaxValue = 15;
        leafletsMax = 10;
        storePosList = new List<GameObject>();
        this.data = data;
        storePosList.Add(GameObject.Find("Pos1"));
        storePosList.Add(GameObject.Find("Pos2"));
        storePosList.Add(GameObject.Find("Pos3"));
        storePosList.Add(GameObject.Find("Pos4"));
        storePosList.Add(GameObject.Find("Pos5"));
        storePosList.Add(GameObject.Find("Pos6"));
        OnEnter1Floor();
        leafletsText.text = UserData.user.Leaflets + " / " + leafletsMax;
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(LeafletsTimer());
    }

    /// <summary>
    /// 有商铺时的初始化
    /// </summary>
    public void InitPanel(int buildingId, int layer, List<StoreModel> storeModelList)
    {
        this.buildingId = buildingId;
        this.layer = layer;
        this.storeModelList = storeModelList;
        if (UserData.store == null)
        {
            return;
        }
        Down.gameObject.SetActive(true);
        actionSlider.gameObject.SetActive(true);
        leafletsText.transform.parent.parent.gameObject.SetActive(true);
        report.gameObject.SetActive(true);
        Hotfix.IO.astarManager.InitManager(0.25f, LayerMask.GetMask("Wall"), true, true, map, 1);
        if (coroutine1 != null)
        {
            StopCoroutine(coroutine1);
        }
        if (coroutine2 != null)
        {
            StopCoroutine(coroutine2);
        }
        coroutine1 = StartCoroutine(StartGenerateReport());
        coroutine2 = StartCoroutine(GenerateReport());
        isInit = true;
        InitRefresh();
        foreach (var item in UserData.userCharacterDict.Values)
        {
            if (item.Working)
            {
                Hotfix.IO.playercharacterManager.CreateShopEmployeeCharacter(item, Hotfix.IO.storeManager.GetStore(UserData.store.Slot).transform.position);
            }
        }
        StartCoroutine(offlineEarn());
    }

    public void InitRefresh()
    {
        levelText.text = "Lv." + UserData.user.Level;
        nameText.text = UserData.user.Nick;
        goldText.text = UserData.user.Gold.ToString();
        moneyText.text = UserData.user.Money.ToString();
        expImage.fillAmount = (float)UserData.user.Exp / (float)UserData.explistList[UserData.user.Level - 1].Exp;
        actionSlider.value = ((float)actionValue / (float)actionMaxValue) * 100;
        actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
        leafletsText.text = UserData.user.Leaflets + " / " + leafletsMax;
    }

    public void OnBackBtn()
    {
        Hotfix.IO.playercharacterManager.ClearAllCustomerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllProcesserCharacter();
        Hotfix.IO.playercharacterManager.ClearAllShopEmployeeCharacter();
        Hotfix.IO.playercharacterManager.ClearAllSpecialCharacter();
        Hotfix.IO.playercharacterManager.ClearAllStoreManagerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllDoorKeeperCharacter();
        Hotfix.IO.storeManager.ClearAllStore();
        Hotfix.IO.shelfcontainerManager.ClearAllShelfContainer();
        Hotfix.IO.gamedataManager.SaveUserData( "user");
        LoadData.loadid = 2;
        LoadData.open.Add(PanelType.HallPanel);
        LoadData.clear.Add(PanelType.MainPanel);
        LoadData.bloadpanel = true;
        Hotfix.IO.panelManager.OpenPanel(PanelType.MaskPanel);
        return;
    }

    public void OnMoneyBtn()
    {
        Model.IO.tipswindowManager.CreateTipsWindow("提示","是否看广告拿10钻石", "确认", "取消",null).OnComplete(confirm =>
        {
            if (confirm)
            {
                Model.IO.adManager.LoadRewardAd();
                Hotfix.IO.timerManager.TimerStart(0.1f, () =>
                {
                    Model.IO.adManager.ShowRewardAd(() => {
                        Model.IO.tipswindowManager.CreateTipsWindow("获得奖励", "钻石+10", "确认", "取消", null);
                        UserData.user.Money += 10;
                        InitRefresh();
                    });
                });
            }
        });
    }

    /// <summary>
    /// 判断是否在UI上
    /// </summary>
    /// <returns></returns>
	public bool IsPointerOverGameObject()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if(Input.touchCount > 0 && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }
        else
        {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return true;
            }
            else
            {
                return false;
            }
        }


    }

    /// <summary>
    /// 获取当前楼层的顾客数据
    /// </summary>
    /// <returns></returns>
    public IEnumerator Report()
    {
        string url = System.Uri.EscapeUriString(Model.Util.game + "/report?buildingId=" + buildingId + "&layer=" + layer);

        UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonResult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

            if (jsonResult.code == 1)
            {
                Report[] reportList = JsonConvert.DeserializeObject<Report[]>(jsonResult.info.ToString());
                this.reportList.AddRange(reportList);
            }
            else
            {
                Debug.Log(jsonResult.info.ToString());
            }
        }
    }

    /// <summary>
    /// 每隔61秒拿一次顾客
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartGenerateReport()
    {
        StartCoroutine(Report());
        yield return new WaitForSeconds(61);
        StartCoroutine(StartGenerateReport());
    }

    /// <summary>
    /// 生成顾客
    /// </summary>
    /// <returns></returns>
    public IEnumerator GenerateReport()
    {
        if (reportList.Count > 0)
        {
            characterId += 1;
            Customer customer = JsonConvert.DeserializeObject<Customer>(reportList[0].Guest.ToString());
            customer.Id = characterId;
            customer.Rubbish = new Rubbish(customer.Id, 1);
            if (reportList[0].SlotIndex != -1)
            {
                Hotfix.IO.playercharacterManager.CreateCustomerCharacter(customer, startPos, reportList[0]);
            }
            reportList.RemoveAt(0);
        }
        yield return new WaitForSeconds(1);
        StartCoroutine(GenerateReport());
    }

    public void OnReportBtn()
    {
        if (reportBigBG.gameObject.activeSelf)
        {
            reportBigBG.gameObject.SetActive(false);
        }
        else
        {
            reportBigBG.gameObject.SetActive(true);
        }
    }

    public void ShowReport(string text)
    {
        reportStringList.Add(text);
        if (!report.transform.Find("ReportText(Clone)"))
        {
            GameObject go = Model.IO.assetManager.LoadGameObject("ReportText", false, report.transform, true, Model.AssetType.UIPrefab, Model.AssetType.UI);
            go.GetComponent<Text>().text = text;
            go.transform.localPosition = new Vector3(790, 0, 0);
            DOTween.To(() => go.transform.localPosition, x => go.transform.localPosition = x, new Vector3(-790, 0, 0), 3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Destroy(go);
            });
        }
        Model.IO.assetManager.LoadGameObject("ReportBtn", false, reportContent.transform, true, Model.AssetType.UIPrefab, Model.AssetType.UI).GetComponent<Text>().text = text;
    }
    /// <summary>
    /// 1层
    /// </summary>
    public void OnEnter1Floor()
    {
        GameUtil.SetBackground("当前楼层", f1Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("楼层", f2Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("楼层", f3Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("楼层", f4Btn.image, Model.AssetType.Atlas);
        reportList.Clear();
        Hotfix.IO.playercharacterManager.ClearAllCustomerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllProcesserCharacter();
        Hotfix.IO.playercharacterManager.ClearAllShopEmployeeCharacter();
        Hotfix.IO.playercharacterManager.ClearAllSpecialCharacter();
        Hotfix.IO.playercharacterManager.ClearAllStoreManagerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllDoorKeeperCharacter();
        Hotfix.IO.storeManager.ClearAllStore();
        Hotfix.IO.shelfcontainerManager.ClearAllShelfContainer();
        layer = 0;
        StartCoroutine(GetStoresByBuilding(data.Id, layer));
    }
    /// <summary>
    /// 2层
    /// </summary>
    public void OnEnter2Floor()
    {
        GameUtil.SetBackground("楼层", f1Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("当前楼层", f2Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("楼层", f3Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("楼层", f4Btn.image, Model.AssetType.Atlas);
        reportList.Clear();
        Hotfix.IO.playercharacterManager.ClearAllCustomerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllProcesserCharacter();
        Hotfix.IO.playercharacterManager.ClearAllShopEmployeeCharacter();
        Hotfix.IO.playercharacterManager.ClearAllSpecialCharacter();
        Hotfix.IO.playercharacterManager.ClearAllStoreManagerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllDoorKeeperCharacter();
        Hotfix.IO.storeManager.ClearAllStore();
        Hotfix.IO.shelfcontainerManager.ClearAllShelfContainer();
        layer = 1;
        StartCoroutine(GetStoresByBuilding(data.Id, layer));
    }
    /// <summary>
    /// 3层
    /// </summary>
    public void OnEnter3Floor()
    {
        GameUtil.SetBackground("楼层", f1Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("楼层", f2Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("当前楼层", f3Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("楼层", f4Btn.image, Model.AssetType.Atlas);
        reportList.Clear();
        Hotfix.IO.playercharacterManager.ClearAllCustomerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllProcesserCharacter();
        Hotfix.IO.playercharacterManager.ClearAllShopEmployeeCharacter();
        Hotfix.IO.playercharacterManager.ClearAllSpecialCharacter();
        Hotfix.IO.playercharacterManager.ClearAllStoreManagerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllDoorKeeperCharacter();
        Hotfix.IO.storeManager.ClearAllStore();
        Hotfix.IO.shelfcontainerManager.ClearAllShelfContainer();
        layer = 2;
        StartCoroutine(GetStoresByBuilding(data.Id, layer));
    }
    /// <summary>
    /// 4层
    /// </summary>
    public void OnEnter4Floor()
    {
        GameUtil.SetBackground("楼层", f1Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("楼层", f2Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("楼层", f3Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("当前楼层", f4Btn.image, Model.AssetType.Atlas);
        reportList.Clear();
        Hotfix.IO.playercharacterManager.ClearAllCustomerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllProcesserCharacter();
        Hotfix.IO.playercharacterManager.ClearAllShopEmployeeCharacter();
        Hotfix.IO.playercharacterManager.ClearAllSpecialCharacter();
        Hotfix.IO.playercharacterManager.ClearAllStoreManagerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllDoorKeeperCharacter();
        Hotfix.IO.storeManager.ClearAllStore();
        Hotfix.IO.shelfcontainerManager.ClearAllShelfContainer();
        layer = 3;
        StartCoroutine(GetStoresByBuilding(data.Id, layer));
    }

    public void OnLeafletsButton()
    {
        if (UserData.user.Leaflets == 0)
        {
            Model.IO.tipswindowManager.CreateTipsWindow("提示","要不要观看广告恢复5个传单？", "确认", "取消", null).OnComplete(confirm =>
            {
                if (confirm)
                {
                    Umeng.Analytics.Event("playAds");
                    Model.IO.adManager.LoadRewardAd();
                    Hotfix.IO.timerManager.TimerStart(0.1f, () =>
                    {
                        Model.IO.adManager.ShowRewardAd(() => {
                            Model.IO.tipswindowManager.CreateTipsWindow("获得奖励", "传单+5", "确认", "取消", null);
                            UserData.user.Leaflets += 5;
                            InitRefresh();
                            isLeaflet = false;
                            if (coroutine != null)
                            {
                                StopCoroutine(coroutine);
                            }
                            coroutine = StartCoroutine(LeafletsTimer());
                        });
                    });
                }
            });
        }
        else
        {
            Model.IO.tips2Manager.CreateTips2("点击顾客，可以发放传单~", null);
        }
    }

    public void OnActionBtn()
    {
        if (actionValue == actionMaxValue)
        {
            Model.IO.tips2Manager.CreateTips2("当前体力值满了~", null);
            return;
        }
        Model.IO.tipswindowManager.CreateTipsWindow("提示", "是否使用5个钻石恢复体力？", "确认", "取消", null).OnComplete(confirm =>
        {
            if (confirm)
            {
                if (UserData.user.Money < 5)
                {
                    Model.IO.tips2Manager.CreateTips2("钻石不足~", null);
                    return;
                }
                UserData.user.Money -= 5;
                actionValue = actionMaxValue;
                isActionValue = false;
                actionSlider.value = ((float)actionValue / (float)actionMaxValue) * 100;
                actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
                InitRefresh();
            }
        });
        
    }

    public void OnDecorateBtn()
    {
        Hotfix.IO.panelManager.OpenPanel(PanelType.DecoratePanel);
    }

    public void OnBackpackBtn()
    {
        Hotfix.IO.panelManager.OpenPanel(PanelType.BackpackPanel);
    }

    public void OnCharacterBtn()
    {
        Hotfix.IO.panelManager.OpenPanel(PanelType.BackpackCharacterPanel);
    }

    public void OnUPBtn()
    {
        Hotfix.IO.panelManager.OpenPanel(PanelType.UPPanel);
    }

    /// <summary>
    /// 根据建筑获取店铺列表
    /// </summary>
    /// <param name="buildingId"></param>
    /// <returns></returns>
    public IEnumerator GetStoresByBuilding(int buildingId, int layer)
    {
        int index = 0;
        while (index < this.storePosList.Count)
        {
            Hotfix.IO.storeManager.CreateStore(new Store(index, index), this.storePosList[index].transform.position);
            index++;
        }
        string url = Uri.EscapeUriString(Model.Util.game + "/storesByBuilding?buildingId=" + buildingId + "&layer=" + layer);

        UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonResult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

            if (jsonResult.code == 1)
            {
                List<StoreModel> storeModelList = new List<StoreModel>();
                Store[] stores = JsonConvert.DeserializeObject<Store[]>(jsonResult.info.ToString());
                for (int i = 0; i < stores.Length; i++)
                {
                    stores[i].User = JsonConvert.DeserializeObject<User>(stores[i].User.ToString());
                    if (stores[i].Containers != null)
                    {
                        Container[] conList = JsonConvert.DeserializeObject<Container[]>(stores[i].Containers.ToString());
                        foreach (var item in conList)
                        {
                            if (item.UserItems != null)
                            {
                                item.UserItems = JsonConvert.DeserializeObject<UserItem[]>(item.UserItems.ToString());

                                if (((UserItem[])item.UserItems).Length != 0)
                                {
                                    foreach (var item1 in ((UserItem[])item.UserItems))
                                    {
                                        item1.Item = JsonConvert.DeserializeObject<Item>(item1.Item.ToString());
                                    }
                                }
                            }
                            if (item.UserCharacter != null)
                            {
                                UserCharacter userCharacter = JsonConvert.DeserializeObject<UserCharacter>(item.UserCharacter.ToString());
                                userCharacter.Character = JsonConvert.DeserializeObject<Character>(userCharacter.Character.ToString());
                                item.UserCharacter = userCharacter;
                            }
                        }
                        stores[i].Containers = conList;
                    }
                    if (stores[i].Manager != null)
                    {
                        UserCharacter userCharacter = JsonConvert.DeserializeObject<UserCharacter>(stores[i].Manager.ToString());
                        userCharacter.Character = JsonConvert.DeserializeObject<Character>(userCharacter.Character.ToString());
                        stores[i].Manager = userCharacter;
                    }
                    if (stores[i].DoorKeeper != null)
                    {
                        UserCharacter userCharacter = JsonConvert.DeserializeObject<UserCharacter>(stores[i].DoorKeeper.ToString());
                        userCharacter.Character = JsonConvert.DeserializeObject<Character>(userCharacter.Character.ToString());
                        stores[i].DoorKeeper = userCharacter;
                    }
                    Hotfix.IO.storeManager.DestroyStore(stores[i].Slot);
                    StoreModel storeModel = Hotfix.IO.storeManager.CreateStore(stores[i], this.storePosList[stores[i].Slot].transform.position);
                    storeModelList.Add(storeModel);
                    if (stores[i].User.Id == UserData.user.Id)
                    {
                        Hotfix.IO.storeManager.curmodel = storeModel;
                        yield return StartCoroutine(Model.Util.GetStoreById(this, stores[i].Id));
                    }
                }
                InitPanel(buildingId, layer, storeModelList);
                InitStoreRefresh();
            }
            else
            {
                Debug.Log(jsonResult.info.ToString());
            }
        }
    }

    /// <summary>
    /// 定时同步
    /// </summary>
    /// <returns></returns>
    public IEnumerator StoreSync()
    {
        if (UserData.store != null)
        {
            bool lowStock = true;
            if (UserData.userItemDict.Values.Count <= 5)
            {
                foreach (var item in UserData.userItemDict.Values)
                {
                    if (item.Amount >= 5)
                    {
                        lowStock = false;
                    }
                }
            }
            if (lowStock && UserData.user.Gold <= 1000)
            {
                UserData.user.Gold += 3000;
                InitRefresh();
            }
            string url = Uri.EscapeUriString(Model.Util.game + "/storeSync?" +
                "storeId=" + UserData.store.Id +
                "&userItems=" + JsonConvert.SerializeObject(UserData.userItemDict.Values) +
                "&userCharacters=" + JsonConvert.SerializeObject(UserData.userCharacterDict.Values) +
                "&gold=" + UserData.user.Gold +
                "&leaflets=" + UserData.user.Leaflets +
                "&userLevel=" + UserData.user.Level +
                "&userExp=" + UserData.user.Exp +
                "&money=" + UserData.user.Money);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);

            yield return webrequest.SendWebRequest();

            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult jsonResult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

                if (jsonResult.code != 1)
                {
                    Model.IO.tipswindowManager.CreateTipsWindow("提示", jsonResult.info.ToString(), "确认", "取消", null);
                }
            }
        }
        yield return new WaitForSeconds(3f);
        yield return StartCoroutine(StoreSync());
    }

    public void InitStoreRefresh()
    {
        if (UserData.store == null)
        {
            return;
        }

        string[] useLevel = UserData.store.UseLevel.Split(',');
        for (int i = 0; i < 9; i++)
        {
            if (int.Parse(useLevel[i]) != 0)
            {
                Hotfix.IO.storeManager.GetStore(UserData.store.Slot).Shelf[i].gameObject.SetActive(true);
                GameUtil.SetBackground(UserData.shelfDict[UserData.store.BigType][i][int.Parse(useLevel[i]) - 1].BigType + "/" + UserData.shelfDict[UserData.store.BigType][i][int.Parse(useLevel[i]) - 1].Img, Hotfix.IO.storeManager.GetStore(UserData.store.Slot).Shelf[i], Model.AssetType.Texture);
            }
        }
        string[] useItemLevel = UserData.store.UseItemLevel.Split(',');
        for (int i = 0; i < 9; i++)
        {
            if (int.Parse(useItemLevel[i]) != 0)
            {
                Hotfix.IO.storeManager.GetStore(UserData.store.Slot).ShelfItem[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 收益计算s
    /// </summary>
    /// <returns></returns>
    public IEnumerator offlineEarn()
    {
        if (UserData.store != null)
        {
            string url = System.Uri.EscapeUriString(Model.Util.game + "/offlineEarn");
            Debug.LogWarning(url);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);

            yield return webrequest.SendWebRequest();

            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult jsonResult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

                if (jsonResult.code == 1)
                {
                    int earn = int.Parse(jsonResult.info.ToString());

                    if (earn > 0)
                    {
                        UserData.user.Gold += earn;
                        InitRefresh();
                        Model.IO.tipswindowManager.CreateTipsWindow("", "获得离线收益:" + earn + "金币~", "看广告双倍领取", "取消", null).OnComplete(confirm =>
                        {
                            if (confirm)
                            {
                                Model.IO.adManager.LoadRewardAd();
                                Hotfix.IO.timerManager.TimerStart(0.1f, () =>
                                {
                                    Model.IO.adManager.ShowRewardAd(() => {
                                        UserData.user.Gold += earn;
                                        InitRefresh();
                                    });
                                });
                            }
                        });
                    }
                    StartCoroutine(Heart());
                }
                else
                {
                    Debug.Log(jsonResult.info.ToString());
                }
            }
        }
    }

    public void StartHeart()
    {
        StartCoroutine(Heart());
    }

    public IEnumerator Heart()
    {
        if (UserData.store != null)
        {
            string url = System.Uri.EscapeUriString(Model.Util.game + "/heart");
            UnityWebRequest webrequest = UnityWebRequest.Get(url);

            yield return webrequest.SendWebRequest();
        }
        yield return new WaitForSeconds(3f);
        yield return StartCoroutine(Heart());
    }
}
