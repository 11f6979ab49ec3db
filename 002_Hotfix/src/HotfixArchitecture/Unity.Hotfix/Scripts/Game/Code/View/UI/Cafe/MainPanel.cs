/*
 * Runs the main shop screen. It wires the on-screen buttons, turns taps on world objects into game
 * actions, tracks stamina and leaflet counts, and talks to the game server. Awake runs InitPanel,
 * which finds every UI reference by child path, hooks the button listeners and starts the
 * background coroutines, so later methods rely on those references already existing. Each frame,
 * Update turns a tap or left-click into a 2D overlap query on the Clickable layer and acts on the
 * tag of what was hit: empty store slots, coins, rubbish, customers and upgrade markers. Spending
 * stamina, leaflets, stock, gold and diamonds writes straight into the shared UserData fields, and
 * InitRefresh then redraws the header, stamina bar and leaflet counter from them.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Linq;
using Newtonsoft.Json;
using Model;
using Hotfix;
using static Hotfix.IO;
using static Model.IO;

public partial class MainPanel : MonoBehaviour
{
    public bool isInit = false;

    /// <summary>
    /// Filled by the Report coroutine, which appends each fetched batch; InitPanel creates it
    /// empty.
    /// </summary>
    public List<Report> reportList;//订单队列

    public int characterId;
    /// <summary>
    /// buildingId and layer are sent to the server by Report and passed, with a slot, to
    /// CreateStorePanel when an empty store is tapped, so both must be set before either happens.
    /// </summary>
    public int buildingId;
    public int layer;
    public Building data;

    public List<GameObject> storePosList;//商铺的位置

    /// <summary>
    /// ShowReport appends every message here, whether or not it also scrolls across the banner;
    /// nothing in this code removes entries.
    /// </summary>
    public List<string> reportStringList;//报告队列
    /// <summary>
    /// Tapping rubbish costs 3 and serving a customer costs 1. A diamond refill sets it to
    /// actionMaxValue, and the slider shows it as a 0–100 percentage of that maximum.
    /// </summary>
    public int actionValue = 0;//体力值
    /// <summary>
    /// Upper bound for actionValue; OnActionBtn compares against it to decide whether a refill is
    /// offered at all.
    /// </summary>
    public int actionMaxValue = 0;//体力值
    /// <summary>
    /// Every stamina-spending path here sets this back to false: rubbish, serving and the diamond
    /// refill. No code in this file sets it to true.
    /// </summary>
    public bool isActionValue = false;//是否开始进行行动力恢复

    public Vector3 startPos;
    /// <summary>
    /// Six world positions filled by name in InitPanel, indexes 0 to 5 holding TargetPos1 to
    /// TargetPos6.
    /// </summary>
    public Vector3[] targetPos;

    public List<StoreModel> storeModelList;

    /// <summary>
    /// Screen position where the current single touch began; a touch counts as a tap only if it
    /// ends at exactly this position.
    /// </summary>
    public Vector2 pos;
    public Coroutine startGenerateReportCoroutine;
    public Coroutine generateReportCoroutine;
    /// <summary>
    /// Handle of the outermost Heart coroutine; StartHeart checks it for null so that only one
    /// heartbeat loop is started.
    /// </summary>
    public Coroutine heart;
    public Text nameText;
    public Text levelText;
    public Text goldText;
    public Text goldText2;
    /// <summary>
    /// Anchored position of goldText2, captured in InitPanel, so every coin pickup restarts the
    /// floating +N text from the same spot before it drifts up.
    /// </summary>
    Vector2 goldText2OriPos;
    public Text moneyText;
    public Image expImage;
    public Button report;
    public Image reportBigBG;
    public GameObject reportContent;
    public Button moneyBtn;
    public Text actionSliderText;
    public Image actionSliderTimer;
    public Image actionSliderTimerBg;
    public Text actionSliderTimerText;
    public Text actionSliderPlusText;
    public Button ActionBtn;
    public Button f2Btn;
    public Button f3Btn;
    public Button f4Btn;
    public Text leafletsTimerText;
    public Image leafletsTimerImageBg;
    public Image leafletsTimerImage;
    public Button leafletsButton;
    public Button decorateBtn;
    public Button backpackBtn;
    public Button characterBtn;
    public GameObject map;
    /// <summary>
    /// Leaflet capacity shown after the slash in the counter; a drop from this value to one below
    /// it starts LeafletsTimer.
    /// </summary>
    public int leafletsMax;
    /// <summary>
    /// Cleared whenever a leaflet is handed out or refilled by an ad.
    /// </summary>
    public bool isLeaflet;
    /// <summary>
    /// Handle of the running LeafletsTimer coroutine, kept so that a restart stops the previous one
    /// first instead of running two side by side.
    /// </summary>
    public Coroutine coroutine;

    public Transform Down;

    /// <summary>
    /// Created empty in InitPanel.
    /// </summary>
    public List<CustomerCharacter> customerList;
    //引导
    public Image mask;
    public Image guide1;
    public Image guide2;
    private void Awake()
    {
        // All UI lookups and coroutine starts happen in Awake, so the references exist before
        // Start runs and before the first Update.
        InitPanel();
    }
    private void Start()
    {
        // Caps the whole application at 60 frames per second, not just this panel.
        Application.targetFrameRate = 60;
        // Guide step 0 means the tutorial has not begun; the command batch at universaldata index
        // 1 is queued only then.
        if (UserData.guideId == 0)
        {
            commandManager.AddCommands(UniversalData.universaldata[1]);
        }
        // Background music loops on the shared Model.IO.audioSource.
        audioManager.PlayAudio("商铺背景音乐", true, Model.IO.audioSource);

        // Fixed zoom for the shop scene; StartGuide later moves the same main camera for the
        // level-up steps.
        Camera.main.orthographicSize = 30;
    }
    /// <summary>
    /// 开始引导
    /// </summary>
    public void StartGuide()
    {
        // Each guideId is one tutorial step. Steps 0, 2, 4 and 8 show the mask and highlight a
        // control through guideManager.SetTarget. Steps 1, 3, 5 and 7 hide the mask and queue the
        // next command batch from UniversalData.universaldata. Step 9 only hides the mask, and any
        // other value, such as 6, changes nothing.
        if (UserData.guideId == 0)//升级出掌柜时
        {
            mask.gameObject.SetActive(true);
            guide1.gameObject.SetActive(true);
            guideManager.SetTarget(guide1, mask);
        }
        else if (UserData.guideId == 1)//当帐号开始引导时，发现数据是引导后更新的
        {
            mask.gameObject.SetActive(false);
            guide1.gameObject.SetActive(false);
            commandManager.AddCommands(UniversalData.universaldata[2]);
        }
        else if (UserData.guideId == 2)//转职之后出现妆容按钮高亮
        {
            mask.gameObject.SetActive(true);
 
            guideManager.SetTarget(decorateBtn.image, mask);
        }
        else if (UserData.guideId == 3)//修改妆容之后
        {
            mask.gameObject.SetActive(false);
            // Closes the DecoratePanel that OnDecorateBtn opens, so step 3 returns to the main
            // view before the next commands are queued.
            panelManager.ClearPanel(PanelType.DecoratePanel);
            commandManager.AddCommands(UniversalData.universaldata[3]);//妆容之后嘱咐员工停止工作
        }
        else if (UserData.guideId == 4)//嘱咐完员工之后出现仓库按钮高亮
        {
            mask.gameObject.SetActive(true);
            guideManager.SetTarget(backpackBtn.image, mask);
        }
        else if (UserData.guideId == 5)//货架上架之后
        {
            mask.gameObject.SetActive(false);
            // Closes both the backpack and buy panels before queuing the next batch.
            panelManager.ClearPanel(PanelType.BackpackPanel);
            panelManager.ClearPanel(PanelType.BuyPanel);
            commandManager.AddCommands(UniversalData.universaldata[4]);//开始引导顾客十字架传单
        }
        else if (UserData.guideId == 7)//升级时
        {
            mask.gameObject.SetActive(false);
            // Steps 7 and 8 both place the main camera at the same fixed point, keeping z at -10
            // so the 2D scene stays in front of it.
            Camera.main.transform.position = new Vector3(39, 5, -10);
            commandManager.AddCommands(UniversalData.universaldata[5]);
        }
        else if (UserData.guideId == 8)//升级的引导
        {
            mask.gameObject.SetActive(true);
            Camera.main.transform.position = new Vector3(39, 5, -10);
            // Step 8 points the highlight at guide2 instead of a button.
            guideManager.SetTarget(guide2, mask);
        }
        else if (UserData.guideId == 9)
        {
            mask.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // First input pass. It handles only the empty-store tap and runs even when the player owns
        // no store yet, unlike the second pass below. Taps are skipped whenever
        // IsPointerOverGameObject reports true.
        if (!IsPointerOverGameObject())
        {
            // Android reads touches; every other platform uses the release of the left mouse
            // button.
            if (Application.platform == RuntimePlatform.Android)
            {
                // Only a single-finger touch counts. It is a tap only when its Ended position
                // equals its Began position exactly, so a drag of even one pixel is ignored.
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
                            // The overlap point comes from Input.mousePosition converted to world
                            // space, and only the first collider in the result is checked for the
                            // Store tag.
                            Collider2D[] cols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Clickable"));
                            if (cols.Length != 0)
                            {
                                if (cols[0].tag == "Store")
                                {
                                    StoreModel storeModel = cols[0].gameObject.GetComponent<StoreModel>();
                                    // A store slot with no User is unclaimed; tapping it opens
                                    // CreateStorePanel for this building, floor layer and slot.
                                    if (storeModel.data.User == null)
                                    {
                                        CreateStorePanel panel = GameUtil.GetComponent<CreateStorePanel>(panelManager.OpenPanel(PanelType.CreateStorePanel).container);
                                        panel.InitPanel(buildingId, layer, storeModel.data.Slot);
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
                    // Desktop version of the empty-store tap: it fires on left-button release,
                    // with no drag check.
                    Collider2D[] cols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Clickable"));
                    if (cols.Length != 0)
                    {
                        if (cols[0].tag == "Store")
                        {
                            StoreModel storeModel = cols[0].gameObject.GetComponent<StoreModel>();
                            if (storeModel.data.User == null)
                            {
                                CreateStorePanel panel = GameUtil.GetComponent<CreateStorePanel>(panelManager.OpenPanel(PanelType.CreateStorePanel).container);
                                panel.InitPanel(buildingId, layer, storeModel.data.Slot);
                            }
                        }
                    }
                }
            }
        }

        // Everything below needs an owned store. Without one Update ends here, so coins, rubbish,
        // customers and employee timers all do nothing.
        if (UserData.store == null) return;
        foreach (UserCharacter userCharacter in UserData.userCharacterDict.Values)
        {
            // When WorkTimer reaches the character's WorkTime, it is reset to 0 and Working is
            // cleared before UseCharactered starts. The check then fails on the next frame, so one
            // request is sent per expiry.
            if (userCharacter.WorkTimer >= userCharacter.Character.WorkTime)
            {
                userCharacter.WorkTimer = 0;
                userCharacter.Working = false;
                StartCoroutine(UseCharactered(userCharacter.Character.CharacterType, userCharacter.Character.Level));
            }
        }

        // Second input pass for owned-store play. Tap detection is the same, but every collider
        // under the point is handled in turn by its tag.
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
                                // Each hit collider is matched against all four tags. A return
                                // inside this loop ends Update, so colliders later in the array
                                // are not handled that frame.
                                foreach (Collider2D item in cols)
                                {
                                    if (item.tag == "Gold")
                                    {
                                        Umeng.Analytics.Event("gainGold");
                                        // Coin pickup: a GoldBtn object is created under this
                                        // panel's container and flown to the gold icon. The amount
                                        // is credited at once; the animation only shows it.
                                        GameObject goldBtn = assetManager.LoadGameObject("GoldBtn", true, panelManager.GetPanelInfo(PanelType.MainPanel).container.transform, true, AssetType.Prefab, AssetType.Cafe);
                                        Gold gold = item.gameObject.GetComponent<Gold>();
                                        Vector2 localPos = Vector2.zero;
                                        // Converts the first collider's position to screen space
                                        // and then to a local point in the gui RectTransform. The
                                        // null camera argument is what RectTransformUtility
                                        // expects for a screen-space overlay canvas.
                                        RectTransformUtility.ScreenPointToLocalPointInRectangle(gui.transform as RectTransform, Camera.main.WorldToScreenPoint(cols[0].transform.localPosition), null, out localPos);
                                        goldBtn.transform.localPosition = localPos;
                                        goldBtn.transform.DOMove(goldimage.transform.position, 0.5f).SetEase(Ease.OutQuart).OnComplete(() =>
                                        {
                                            // On arrival, goldText2 is made opaque, put back at
                                            // its stored origin and labelled +amount. It then
                                            // fades to clear while rising 50 units over 3 seconds,
                                            // and the flying coin is destroyed.
                                            goldText2.color = new Color(1, 1, 1, 1);
                                            goldText2.rectTransform.anchoredPosition = goldText2OriPos;
                                            goldText2.text = "+" + gold.gold;
                                            goldText2.DOColor(new Color(1, 1, 1, 0), 3f).SetEase(Ease.OutQuart);
                                            goldText2.rectTransform.DOAnchorPos(new Vector2(goldText2.rectTransform.anchoredPosition.x, goldText2.rectTransform.anchoredPosition.y + 50), 3f).SetEase(Ease.OutQuart);
                                            GameUtil.SafeDestroy(goldBtn);
                                        });
                                        // The world coin is destroyed right away so a later tap
                                        // cannot hit it again.
                                        GameUtil.SafeDestroy(item.gameObject);
                                        UserData.user.Gold += gold.gold;
                                        InitRefresh();
                                    }
                                    if (item.tag == "Rubbish")
                                    {
                                        isActionValue = false;
                                        // Rubbish costs 3 stamina per tap. With fewer than 3, a
                                        // tip is shown and nothing else happens.
                                        if (!(actionValue >= 3))
                                        {
                                            tips2Manager.CreateTips2("体力不够了", null);
                                            return;
                                        }

                                        RubbishModel rubbishModel = GameUtil.GetComponent<RubbishModel>(item.gameObject);
                                        // Each paid tap calls OnAddCleanValue once. For example,
                                        // stamina 10 of 20 drops to 7 and the slider shows 35.
                                        // This path also grants 1 experience.
                                        rubbishModel.OnAddCleanValue();
                                        actionValue -= 3;
                                        actionSlider.value = ((float)actionValue / actionMaxValue) * 100;
                                        actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
                                        UserData.user.Exp += 1;
                                    }
                                    if (item.tag == "Customer")
                                    {
                                        // Customer taps depend on state. Inside this shop and not
                                        // yet served means a sale. Inside another shop means a
                                        // refusal line. Outside any shop means a leaflet attempt.
                                        CustomerCharacter customer = item.gameObject.GetComponentInParent<CustomerCharacter>();
                                        customer.PlayAudio("点击提示音");

                                        if (customer.isEnterStore)
                                        {
                                            if (customer.isMyStore)
                                            {
                                                // A customer in this shop who has already bought
                                                // only triggers the click sound.
                                                if (!customer.isBuy)
                                                {
                                                    isActionValue = false;
                                                    // At 0 stamina the tap is dropped silently. With
                                                    // stamina but no stock or no shelves, a shortage tip
                                                    // appears instead.
                                                    if (actionValue == 0) return;

                                                    if (UserData.userItemDict.Values.Count > 0 && UserData.shelfDict.Values.Count > 0)
                                                    {
                                                        // Picks one stock entry uniformly at random; integer
                                                        // Random.Range excludes the upper bound, so the
                                                        // index runs from 0 to Count-1. One unit is taken,
                                                        // and the entry is removed when its amount reaches
                                                        // 0.
                                                        UserItem userItem = UserData.userItemDict.Values.ToList()[Random.Range(0, UserData.userItemDict.Values.Count)];
                                                        userItem.Amount--;
                                                        if (userItem.Amount <= 0)
                                                        {
                                                            UserData.userItemDict.Remove(userItem.Id);
                                                        }
                                                        actionValue--;
                                                        actionSlider.value = ((float)actionValue / actionMaxValue) * 100;
                                                        actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
                                                        customer.BuyItem();

                                                        // A world coin carrying the sale value is spawned at
                                                        // the customer's position. The gold is actually
                                                        // credited later, when the player taps the coin
                                                        // through the Gold branch above.
                                                        GameObject goldObject = assetManager.LoadGameObject("Gold", default, true, AssetType.Model);
                                                        goldObject.transform.position = customer.transform.position;
                                                        Gold gold = goldObject.AddComponent<Gold>();
                                                        int goldValue = userItem.Item.SalePrice;
                                                        // Low-stock bonus: stock counts as low when five or
                                                        // fewer entries remain and none holds 5 or more
                                                        // units. Then, if the player has at most 1000 gold,
                                                        // the sale value doubles. For example, entries with
                                                        // 2, 4 and 1 units and a price of 20 yield a 40-gold
                                                        // coin; one entry at 5 units cancels the bonus.
                                                        bool isLow = UserData.userItemDict.Values.Count <= 5;
                                                        if (UserData.userItemDict.Values.Count <= 5)
                                                        {
                                                            foreach (UserItem stockItem in UserData.userItemDict.Values)
                                                            {
                                                                if (stockItem.Amount >= 5)
                                                                {
                                                                    isLow = false;
                                                                }
                                                            }
                                                        }
                                                        if (isLow)
                                                        {
                                                            if (UserData.user.Gold <= 1000)
                                                            {
                                                                goldValue += goldValue;
                                                                InitRefresh();
                                                            }
                                                        }
                                                        gold.gold = goldValue;
                                                        
                                                        // Item experience is added, then a single level-up
                                                        // is checked. While Level is below the table size,
                                                        // reaching explistList[Level-1].Exp raises Level by
                                                        // one and resets Exp to 0, dropping any surplus. For
                                                        // example, level 1 with threshold 10 and Exp 8 plus
                                                        // 3 gives level 2 with 0 Exp.
                                                        UserData.user.Exp += userItem.Item.EXP;
                                                        panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().ShowReport("交易了一位顾客");
                                                        if (UserData.user.Level < UserData.explistList.Count && UserData.user.Exp >= UserData.explistList[UserData.user.Level - 1].Exp)
                                                        {
                                                            UserData.user.Level++;
                                                            UserData.user.Exp = 0;
                                                            tips2Manager.CreateTips2("等级提升了", null);
                                                            panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().ShowReport("等级提升了");
                                                            // Reaching level 2 moves the tutorial to step 7,
                                                            // saves the user record and runs StartGuide straight
                                                            // away.
                                                            if (UserData.user.Level == 2)
                                                            {
                                                                UserData.guideId = 7;
                                                                Hotfix.IO.gamedataManager.SaveUserData("user");
                                                                StartGuide();
                                                            }
                                                        }
                                                        tipsManager.CreateTips("+" + userItem.Item.EXP, null);
                                                        InitRefresh();
                                                    }
                                                    else
                                                    {
                                                        tips2Manager.CreateTips2("货品不足", null);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A customer inside another shop only answers with a
                                                // dialog line; nothing is spent.
                                                customer.ShowDialog("已经在交易啦",false);
                                            }
                                        }
                                        else
                                        {
                                            // Leaflet attempt: it is refused with a dialog line
                                            // when none are left, when the customer has finished
                                            // shopping, or when the customer already got one. A
                                            // refusal costs nothing.
                                            if (UserData.user.Leaflets == 0)
                                            {
                                                tips2Manager.CreateTips2("传单不够了", null);
                                                customer.ShowDialog("你在做什么?", false);
                                                return;
                                            }
                                            if (customer.isEnd)
                                            {
                                                customer.ShowDialog("我买完啦,我不要了", false);
                                                return;
                                            }
                                            if (customer.isFlyer)
                                            {
                                                customer.ShowDialog("已经发过了,我不要了", false);
                                                return;
                                            }

                                            // The leaflet is a new GameObject whose LeafletObject
                                            // component flies it toward the customer. The count
                                            // drops here whether or not the customer accepts.
                                            GameObject leaflet = new GameObject("leaflet", new System.Type[] { typeof(Assets.Hotfix.Fly.LeafletObject) });
                                            leaflet.GetComponent<Assets.Hotfix.Fly.LeafletObject>().Fly(customer.transform);
                                            isLeaflet = false;
                                            UserData.user.Leaflets--;
                                            leafletsText.text = UserData.user.Leaflets + " / " + leafletsMax;

                                            panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().ShowReport("发了一张传单出去");
                                            // Only the drop from full to one below full starts the
                                            // refill timer, stopping any previous one first. For
                                            // example, with a maximum of 10, going from 10 to 9
                                            // starts LeafletsTimer, but going from 9 to 8 does
                                            // not.
                                            if (UserData.user.Leaflets == leafletsMax - 1)
                                            {
                                                if (coroutine != null)
                                                {
                                                    StopCoroutine(coroutine);
                                                }
                                                coroutine = StartCoroutine(LeafletsTimer());
                                            }
                                            //传单去顾客已拥有的商店
                                            if (customer.reportData.SlotIndex == UserData.store.Slot)
                                            {
                                                // A customer whose order already points at this
                                                // player's slot accepts and is marked isFlyer
                                                // without EnterMyStore being called.
                                                customer.ShowDialog("这个还挺好的，我去啦",true);
                                                customer.isFlyer = true;
                                                return;
                                            }
                                            //正常逻辑
                                            if (Random.Range(0, 10) > 0)
                                            {
                                                // Otherwise acceptance is random: Random.Range(0,
                                                // 10) yields 0 to 9, so nine values in ten send the
                                                // customer in through EnterMyStore and 0 gives a
                                                // refusal.
                                                customer.ShowDialog("这个还挺好的，我去啦", true);
                                                customer.EnterMyStore();
                                            }
                                            else
                                            {
                                                customer.ShowDialog("我不喜欢，我不去", false);
                                            }
                                        }
                                    }
                                    if (item.tag == "UP")
                                    {
                                        // Upgrade marker: the StoreModel sits on the marker's
                                        // parent. The upgrade panel opens only when that store
                                        // belongs to the current user, and an unowned store ends
                                        // Update.
                                        StoreModel storeModel = item.transform.parent.gameObject.GetComponent<StoreModel>();
                                        if (storeModel.data.User == null) return;
                                        if (storeModel.data.User.Id == UserData.user.Id)
                                        {
                                            panelManager.OpenPanel(PanelType.UPStorePanel);
                                        }
                                    }
                                }

                            }

                        }
                    }
                }
            }
            else
            {
                // The mouse path mirrors the touch path but uses break instead of return. Break
                // likewise stops the remaining colliders, since nothing follows the loop. It
                // differs in two places: rubbish taps give no experience, and a sale posts no
                // report lines.
                if (Input.GetMouseButtonUp(0))
                {
                    Collider2D[] cols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Clickable"));
                    if (cols.Length != 0)
                    {
                        foreach (Collider2D item in cols)
                        {
                            if (item.tag == "Gold")
                            {
                                Umeng.Analytics.Event("gainGold");
                                // Same coin pickup as the touch path: the gold is credited now,
                                // and the flying coin and +N text animate afterwards.
                                GameObject goldBtn = assetManager.LoadGameObject("GoldBtn", true, panelManager.GetPanelInfo(PanelType.MainPanel).container.transform, true, AssetType.Prefab, AssetType.Cafe);
                                Gold gold = item.gameObject.GetComponent<Gold>();
                                Vector2 localPos = Vector2.zero;
                                RectTransformUtility.ScreenPointToLocalPointInRectangle(gui.transform as RectTransform, Camera.main.WorldToScreenPoint(cols[0].transform.localPosition), null, out localPos);
                                goldBtn.transform.localPosition = localPos;
                                goldBtn.transform.DOMove(goldimage.transform.position, 0.5f).SetEase(Ease.OutQuart).OnComplete(() =>
                                {
                                    goldText2.color = new Color(1, 1, 1, 1);
                                    goldText2.rectTransform.anchoredPosition = goldText2OriPos;
                                    goldText2.text = "+" + gold.gold;
                                    goldText2.DOColor(new Color(1, 1, 1, 0), 3f).SetEase(Ease.OutQuart);
                                    goldText2.rectTransform.DOAnchorPos(new Vector2(goldText2.rectTransform.anchoredPosition.x, goldText2.rectTransform.anchoredPosition.y + 50), 3f).SetEase(Ease.OutQuart);
                                    GameUtil.SafeDestroy(goldBtn);
                                });
                                GameUtil.SafeDestroy(item.gameObject);
                                UserData.user.Gold += gold.gold;
                                InitRefresh();
                            }
                            if (item.tag == "Rubbish")
                            {
                                isActionValue = false;
                                // Rubbish costs 3 stamina here too; below 3 the loop breaks after
                                // the tip.
                                if (!(actionValue >= 3))
                                {
                                    tips2Manager.CreateTips2("体力不够了", null);
                                    break;
                                }

                                RubbishModel rubbishModel = GameUtil.GetComponent<RubbishModel>(item.gameObject);
                                rubbishModel.OnAddCleanValue();
                                actionValue -= 3;
                                actionSlider.value = ((float)actionValue / actionMaxValue) * 100;
                                actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
                                
                            }
                            if (item.tag == "Customer")
                            {
                                CustomerCharacter customer = item.gameObject.GetComponentInParent<CustomerCharacter>();
                                customer.PlayAudio("点击提示音");

                                if (customer.isEnterStore)
                                {
                                    if (customer.isMyStore)
                                    {
                                        if (!customer.isBuy)
                                        {
                                            isActionValue = false;
                                            // At 0 stamina the loop breaks without a tip, as the
                                            // touch path returns.
                                            if (actionValue == 0) break;

                                            if (UserData.userItemDict.Values.Count > 0 && UserData.shelfDict.Values.Count > 0)
                                            {
                                                // Same uniform stock pick and one-unit decrement as
                                                // the touch path.
                                                UserItem userItem = UserData.userItemDict.Values.ToList()[Random.Range(0, UserData.userItemDict.Values.Count)];
                                                userItem.Amount--;
                                                if (userItem.Amount <= 0)
                                                {
                                                    UserData.userItemDict.Remove(userItem.Id);
                                                }
                                                actionValue--;
                                                actionSlider.value = ((float)actionValue / actionMaxValue) * 100;
                                                actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
                                                customer.BuyItem();

                                                GameObject goldObject = assetManager.LoadGameObject("Gold", default, true, AssetType.Model);
                                                goldObject.transform.position = customer.transform.position;
                                                Gold gold = goldObject.AddComponent<Gold>();
                                                int goldValue = userItem.Item.SalePrice;
                                                // Same low-stock doubling rule: at most five
                                                // entries, none with 5 or more units, and gold at
                                                // most 1000.
                                                bool isLow = UserData.userItemDict.Values.Count <= 5;
                                                if (UserData.userItemDict.Values.Count <= 5)
                                                {
                                                    foreach (UserItem stockItem in UserData.userItemDict.Values)
                                                    {
                                                        if (stockItem.Amount >= 5)
                                                        {
                                                            isLow = false;
                                                        }
                                                    }
                                                }
                                                if (isLow)
                                                {
                                                    if (UserData.user.Gold <= 1000)
                                                    {
                                                        goldValue += goldValue;
                                                        InitRefresh();
                                                    }
                                                }
                                                gold.gold = goldValue;
                                                UserData.user.Exp += userItem.Item.EXP;

                                                // Same single-step level check; reaching level 2
                                                // starts guide step 7 and saves.
                                                if (UserData.user.Level < UserData.explistList.Count && UserData.user.Exp >= UserData.explistList[UserData.user.Level - 1].Exp)
                                                {
                                                    UserData.user.Level++;
                                                    UserData.user.Exp = 0;
                                                    tips2Manager.CreateTips2("等级提升了", null);
                                                    if (UserData.user.Level==2)
                                                    {
                                                        UserData.guideId = 7;
                                                        Hotfix.IO.gamedataManager.SaveUserData("user");
                                                        StartGuide();
                                                    }
                                                }
                                                tipsManager.CreateTips("+" + userItem.Item.EXP, null);
                                                InitRefresh();
                                            }
                                            else
                                            {
                                                tips2Manager.CreateTips2("货品不足",null);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A customer trading in another shop only answers with a
                                        // dialog line.
                                        customer.ShowDialog("已经在交易啦", false);
                                    }
                                }
                                else
                                {
                                    // Leaflet refusals break out of the collider loop without
                                    // spending a leaflet.
                                    if (UserData.user.Leaflets == 0)
                                    {
                                        tips2Manager.CreateTips2("传单不够了", null);
                                        customer.ShowDialog("你在做什么?", false);
                                        break;
                                    }
                                    if (customer.isEnd)
                                    {
                                        customer.ShowDialog("我买完啦,我不要了", false);
                                        break;
                                    }
                                    if (customer.isFlyer)
                                    {
                                        customer.ShowDialog("已经发过了,我不要了", false);
                                        break;
                                    }
                                    GameObject leaflet = new GameObject("leaflet", new System.Type[] { typeof(Assets.Hotfix.Fly.LeafletObject) });
                                    leaflet.GetComponent<Assets.Hotfix.Fly.LeafletObject>().Fly(customer.transform);
                                    isLeaflet = false;
                                    UserData.user.Leaflets--;
                                    leafletsText.text = UserData.user.Leaflets + " / " + leafletsMax;

                                    panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().ShowReport("发了一张传单出去");
                                    // Same timer start as the touch path, only on the step from
                                    // full to one below full.
                                    if (UserData.user.Leaflets == leafletsMax - 1)
                                    {
                                        if (coroutine != null)
                                        {
                                            StopCoroutine(coroutine);
                                        }
                                        coroutine = StartCoroutine(LeafletsTimer());
                                    }
                                    //传单去顾客已拥有的商店
                                    if (customer.reportData.SlotIndex == UserData.store.Slot)
                                    {
                                        customer.ShowDialog("这个还挺好的，我去啦", true);
                                        customer.isFlyer = true;
                                        break;
                                    }
                                    //正常逻辑
                                    if (Random.Range(0, 10) > 0)
                                    {
                                        // Same nine-in-ten acceptance roll as the touch path.
                                        customer.ShowDialog("这个还挺好的，我去啦", true);
                                        customer.EnterMyStore();
                                    }
                                    else
                                    {
                                        customer.ShowDialog("我不喜欢，我不去", false);
                                    }
                                }
                            }
                            if (item.tag == "UP")
                            {
                                // Same ownership check before the upgrade panel opens; an unowned
                                // store ends Update.
                                StoreModel storeModel = item.transform.parent.gameObject.GetComponent<StoreModel>();
                                if (storeModel.data.User == null) return;
                                if (storeModel.data.User.Id == UserData.user.Id)
                                {
                                    panelManager.OpenPanel(PanelType.UPStorePanel);
                                }
                            }
                        }

                    }
                }
            }
        }

    }

    /// <summary>
    /// 使用员工
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public IEnumerator UseCharactered(int type,int level)
    {
        // Reports a finished work period for the character of this type and level; Update starts
        // this when the character's WorkTimer reaches WorkTime. The whole URL is escaped with
        // EscapeUriString.
        string url = System.Uri.EscapeUriString(Util.game + "/useCharactered?storeId=" + UserData.store.Id + "&index=" + type + "&level="+level);
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        // Transport and HTTP errors are only logged, and no state here changes.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            // On success, the server's info text becomes the store's UseCharacterLevel, the header
            // is redrawn, the employee model is removed and WorkCharacterPanel is closed. Any
            // other code shows the info text in a tips window.
            if (result.code == (int)StatusType.success)
            {
                UserData.store.UseCharacterLevel = result.info.ToString();
                InitRefresh();
                // The employee id is found in two steps: characterDict[type][level-1] gives the
                // character definition, whose CharacterType is the key into userCharacterDict. For
                // example, type 2 at level 3 reads characterDict[2][2].
                playercharacterManager.RemoveShopEmployeeCharacter(UserData.userCharacterDict[UserData.characterDict[type][level - 1].CharacterType].Id);
                panelManager.ClearPanel(PanelType.WorkCharacterPanel);
            }
            else
            {
                tipswindowManager.CreateTipsWindow("提示", result.info.ToString(), "确认", "取消");
            }
        }
    }

    public void InitPanel()
    {
        // The lists are created first, so ShowReport and the report fetch can append from the
        // moment the panel exists.
        reportStringList = new List<string>();
        customerList = new List<CustomerCharacter>();
        reportList = new List<Report>();

        // Every lookup below walks a fixed child path under this panel, so these child names must
        // match the panel's hierarchy exactly.
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "UP", "Name", "Name");
        levelText = GameUtil.GetChildComponent<Text>(gameObject, "UP", "Level", "Level");
        goldText = GameUtil.GetChildComponent<Text>(gameObject, "UP", "Gold", "Gold");
        goldText2 = GameUtil.GetChildComponent<Text>(gameObject, "UP", "Gold", "Gold2");
        // The +N gold text starts fully transparent, and its starting anchor is remembered for the
        // pickup animation.
        goldText2.color = new Color(1, 1, 1, 0);
        goldText2OriPos = goldText2.rectTransform.anchoredPosition;
        moneyText = GameUtil.GetChildComponent<Text>(gameObject, "UP", "Money", "Money");
        expImage = GameUtil.GetChildComponent<Image>(gameObject, "UP", "Icon", "Exp");
        moneyBtn = GameUtil.GetChildComponent<Button>(gameObject, "UP", "Money", "MoneyBtn");
        moneyBtn.onClick.AddListener(OnMoneyBtn);
        // Floor buttons 1F to 4F are found here and get their own enter handlers further down.
        f1Btn = GameUtil.GetChildComponent<Button>(gameObject, "Scroll View", "Viewport", "Content", "1FBtn");
        f2Btn = GameUtil.GetChildComponent<Button>(gameObject, "Scroll View", "Viewport", "Content", "2FBtn");
        f3Btn = GameUtil.GetChildComponent<Button>(gameObject, "Scroll View", "Viewport", "Content", "3FBtn");
        f4Btn = GameUtil.GetChildComponent<Button>(gameObject, "Scroll View", "Viewport", "Content", "4FBtn");
        report = GameUtil.GetChildComponent<Button>(gameObject, "Report");
        reportBigBG = GameUtil.GetChildComponent<Image>(gameObject, "Report","Scroll View");
        reportContent = GameUtil.GetChildGameObject(gameObject, "Report","Scroll View", "Viewport", "Content");
        report.onClick.AddListener(OnReportBtn);
        ActionBtn = GameUtil.GetChildComponent<Button>(gameObject, "ActionSlider", "ActionBtn");
        ActionBtn.onClick.AddListener(OnActionBtn);
        // Target that flying coins move toward on pickup.
        goldimage = GameUtil.GetChildComponent<Image>(gameObject, "UP", "Gold", "Image");

        leafletsText = GameUtil.GetChildComponent<Text>(gameObject, "Leaflets", "RawImage", "LeafletsText");
        leafletsTimerText = GameUtil.GetChildComponent<Text>(gameObject, "Leaflets", "Text2");
        // The leaflet timer text, bar and background start hidden, as does the parent of the
        // background image.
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


        // The stamina slider and its timer parts start hidden, and the text on its fill is made
        // transparent.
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
        // World objects are found by tag or by name in the loaded scene: the map, the start point
        // and six target points.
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
        // The bottom button bar starts hidden.
        Down.gameObject.SetActive(false);

        //引导
        mask= GameUtil.GetChildComponent<Image>(gameObject, "Mask");
        guide1 = GameUtil.GetChildComponent<Image>(gameObject, "Guide1");
        guide2= GameUtil.GetChildComponent<Image>(gameObject, "Guide2");
        // The three background coroutines start last, after every reference above is assigned.
        StartCoroutine(StartActionValue());
        StartCoroutine(WorkTimer());
        StartCoroutine(StoreSync());
        // The scrolling report banner starts hidden.
        report.gameObject.SetActive(false);

    }
    public void InitRefresh()
    {
        // Redraws the header, stamina bar and leaflet counter from UserData and the stamina
        // fields; callers run it after changing any of those values.
        levelText.text = "Lv." + UserData.user.Level;
        nameText.text = UserData.user.Nick;
        goldText.text = UserData.user.Gold.ToString();
        moneyText.text = UserData.user.Money.ToString();
        // Experience bar fill is Exp over the threshold for the current level, read at Level-1;
        // for example, 5 of 20 gives 0.25. Level must be at least 1 and within the table.
        expImage.fillAmount = (float)UserData.user.Exp / (float)UserData.explistList[UserData.user.Level - 1].Exp;
        // The slider range is treated as 0 to 100, so stamina 12 of 40 shows as 30.
        actionSlider.value = ((float)actionValue / actionMaxValue) * 100;
        actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
        leafletsText.text = UserData.user.Leaflets + " / " + leafletsMax;
    }
    public void OnMoneyBtn()
    {
        // Diamond reward flow: after the player confirms, the rewarded ad is loaded and shown 0.1
        // seconds later. Only its reward callback adds 10 diamonds and refreshes; declining does
        // nothing.
        tipswindowManager.CreateTipsWindow("提示", "是否看广告拿10钻石", "确认", "取消").OnComplete((b) => {
            if (b)
            {
                adManager.LoadRewardAd();
                timerManager.TimerStart(0.1f, () => {
                    adManager.ShowRewardAd(() => {
                        tipswindowManager.CreateTipsWindow("获得奖励", "钻石+10", "确认", "取消");
                        UserData.user.Money += 10;
                        InitRefresh();
                    });
                });
            }
        });
    }
    /// <summary>
    /// 获取订单
    /// </summary>
    /// <returns></returns>
    public IEnumerator Report()
    {
        // Fetches orders for the current building and floor. On success the info field is itself
        // JSON and is parsed again as a Report array, which is appended to reportList rather than
        // replacing it.
        string url = System.Uri.EscapeUriString(Util.game + "/report?buildingId=" + buildingId + "&layer=" + layer);
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        // Transport and HTTP errors, like a non-success code, are only logged.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                Report[] reports = JsonConvert.DeserializeObject<Report[]>(result.info.ToString());
                reportList.AddRange(reports);
            }
            else
            {
                Debug.Log(result.info.ToString());
            }
        }
    }
    public void OnReportBtn()
    {
        // Toggles the expanded report list open or closed.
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
        // Every message is kept in reportStringList and also gets a ReportBtn entry in the scroll
        // list below.
        reportStringList.Add(text);
        // The scrolling banner shows one message at a time: a new copy is made only when no
        // ReportText(Clone) child exists. Messages that arrive during a scroll appear in the list
        // but not on the banner.
        if (!report.transform.Find("ReportText(Clone)"))
        {
            GameObject go = assetManager.LoadGameObject("ReportText", default, report.transform, true, AssetType.Prefab, AssetType.Cafe);
            go.GetComponent<Text>().text = text;
            // The banner runs from x 790 to x -790 in 3 seconds at constant speed and destroys
            // itself at the end, which frees the banner for the next message.
            go.transform.localPosition = new Vector3(790, 0, 0);
            go.transform.DOLocalMove(new Vector3(-790, 0, 0), 3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                GameObject.Destroy(go);
            });
        }
        GameObject report2 = assetManager.LoadGameObject("ReportBtn", default, reportContent.transform, true, AssetType.Prefab, AssetType.Cafe);
        report2.GetComponent<Text>().text = text;
        // ReportBtn receives the message text for both of its arguments.
        GameUtil.AddComponent<ReportBtn>(report2).InitBtn(text, text);
    }
    public void OnLeafletsButton()
    {
        // With no leaflets left, the button offers an ad worth 5 leaflets; otherwise it only shows
        // a hint to tap customers.
        if (UserData.user.Leaflets == 0)
        {
            tipswindowManager.CreateTipsWindow("提示", "要不要观看广告恢复5个传单？", "确认", "取消").OnComplete((b) =>
            {
                if (b)
                {
                    Umeng.Analytics.Event("playAds");
                    adManager.LoadRewardAd();
                    timerManager.TimerStart(0.1f, () => {
                        adManager.ShowRewardAd(() =>
                        {
                            tipswindowManager.CreateTipsWindow("获得奖励", "传单+5", "确认", "取消");
                            // After the reward, 5 leaflets are added with no cap against
                            // leafletsMax, and the refill timer restarts from scratch.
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
            tips2Manager.CreateTips2("点击顾客，可以发放传单~", null);
        }
    }
    public void OnActionBtn()
    {
        // A full bar only shows a tip; otherwise a confirm dialog offers a refill for 5 diamonds.
        if (actionValue == actionMaxValue)
        {
            tips2Manager.CreateTips2("当前体力值满了~", null);
        }
        else
        tipswindowManager.CreateTipsWindow("提示", "是否使用5个钻石恢复体力？", "确认", "取消").OnComplete((b) => {
            if (b)
            {
                // Diamonds are checked after confirmation. Under 5 shows a tip and spends nothing;
                // otherwise 5 are taken and stamina is set to its maximum.
                if (UserData.user.Money < 5)
                {
                    tips2Manager.CreateTips2("钻石不足~", null);
                    return;
                }
                UserData.user.Money -= 5;
                actionValue = actionMaxValue;
                isActionValue = false;
                actionSlider.value = ((float)actionValue / actionMaxValue) * 100;
                actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
                InitRefresh();
            }
        });
    }
    public void OnDecorateBtn()
    {
        // This is the button highlighted in guide step 2.
        panelManager.OpenPanel(PanelType.DecoratePanel);
    }
    public void OnBackpackBtn()
    {
        // This is the button highlighted in guide step 4.
        panelManager.OpenPanel(PanelType.BackpackPanel);
    }
    public void OnCharacterBtn()
    {
        panelManager.OpenPanel(PanelType.CharacterPanel);
    }
    public void OnUPBtn()
    {
        // Opens the same upgrade panel as tapping an owned store's UP marker, without the
        // ownership check.
        panelManager.OpenPanel(PanelType.UPStorePanel);
    }
    public void InitStoreRefresh()
    {
        // Needs an owned store and a current store model from storeManager; otherwise it does
        // nothing.
        if (UserData.store == null) return;
        if (storeManager.curmodel == null) return;

        // UseLevel is a comma list of at least nine integers, one per shelf. A nonzero value n
        // shows shelf i and loads the material at shelfDict[BigType][i][n-1]. For example,
        // "0,2,..." leaves shelf 0 untouched and gives shelf 1 its level-2 image.
        string[] useLevel = UserData.store.UseLevel.Split(',');
        for (int i = 0; i < 9; i++)
        {
            if (int.Parse(useLevel[i])!=0)
            {
                storeManager.GetStore(UserData.store.Slot).Shelf[i].gameObject.SetActive(true);
                GameUtil.SetBackground(UserData.shelfDict[UserData.store.BigType][i][int.Parse(useLevel[i]) - 1].BigType + "/" + UserData.shelfDict[UserData.store.BigType][i][int.Parse(useLevel[i]) - 1].Img,
                    storeManager.GetStore(UserData.store.Slot).Shelf[i], AssetType.Material);
            }
        }
        // UseItemLevel works the same way for the nine shelf item objects, which this method only
        // switches on, never off.
        string[] useItemLevel = UserData.store.UseItemLevel.Split(',');
        for (int j = 0; j < 9; j++)
        {
            if (int.Parse(useItemLevel[j]) != 0)
            {
                storeManager.GetStore(UserData.store.Slot).ShelfItem[j].SetActive(true);
            }
        }
    }
    public void StartHeart()
    {
        // Starts the heartbeat only once; later calls see the stored handle and return.
        if (heart == null) heart = StartCoroutine(Heart());
    }
    public IEnumerator Heart()
    {
        // Without an owned store no request is sent, but the loop keeps waiting, so the heartbeat
        // starts on the first cycle after a store exists.
        if (UserData.store!=null)
        {
            string url = System.Uri.EscapeUriString(Util.game + "/heart");
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
            // The response is not inspected.
            yield return webrequest.SendWebRequest();
        }
        // Each cycle waits 3 seconds, then starts a nested Heart and waits for it, so the loop
        // continues while this component stays active. The handle in heart refers to the outermost
        // call.
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(Heart());
    }
}
