/*
 * Drives the floor view of one building. Each floor switch clears every spawned character, store
 * and shelf container, puts placeholder stores at six scene positions, then asks the game server
 * for that floor's stores and swaps each placeholder for the real store. The second InitPanel then
 * turns on the store UI, sets up pathfinding, starts the report and customer coroutines, spawns
 * shelf containers and working employees, and requests offline earnings, but only when
 * UserData.store is set. Leaflet, stamina, work-time, sync and spawning loops restart themselves
 * and share fields such as coroutine, reportList, layer and the UserData statics. OnBackBtn tears
 * everything down, saves, and routes to the map through the load panel.
 */
using Assets.Hotfix.Fly;
using DG.Tweening;
using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class MainPanel:MonoBehaviour
{


    //UP

    public Image goldimage;

    //ActionSlider

    public Slider actionSlider;

    //ScrollView

    public Button f1Btn;

    //Leaflets

    public Text leafletsText;

    //Down

    public Button backBtn;

    /// <summary>
    /// 工作计时器
    /// </summary>
    /// <returns></returns>
    public IEnumerator WorkTimer()
    {
        // Once per second, adds one to WorkTimer of every character whose Working flag is set,
        // then starts a fresh copy of itself and waits on it, so the count runs with no end
        // condition.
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
        // isLeaflet latches to true once the cap is reached. From then on, every later run clears
        // coroutine and ends at once.
        if (!isLeaflet)
        {
            // With leafletsMax 10 and 7 leaflets, three 10-second rounds run. The fourth run sees
            // 10 >= 10, sets the latch and stops.
            if (UserData.user.Leaflets >= leafletsMax)
            {
                isLeaflet = true;
                coroutine = null;
                yield break;
            }
            else
            {
                // Only the fill image is shown again here. The background and text are hidden
                // after each round and are not re-shown in this method.
                leafletsTimerImage.fillAmount = 1;
                leafletsTimerImage.gameObject.SetActive(true);
                float elapsed = 0f;
                while (elapsed < 10f)
                {
                    // Waiting one frame's deltaTime and then adding deltaTime makes elapsed track
                    // real time closely enough for a countdown.
                    yield return new WaitForSeconds(Time.deltaTime);
                    elapsed += Time.deltaTime;
                    // The fill drains from 1 to 0 while the text shows the seconds left. After 2.5
                    // s the fill is 0.75 and the text reads "7.5".
                    leafletsTimerImage.fillAmount = 1 - elapsed / 10F;
                    leafletsTimerText.text = (10 - elapsed).ToString("0.0");
                }
                elapsed = 0f;
                leafletsTimerImage.gameObject.SetActive(false);
                leafletsTimerImageBg.gameObject.SetActive(false);
                leafletsTimerText.gameObject.SetActive(false);
                // Adds one leaflet, refreshes the "count / max" label and sends an analytics event
                // each time a round completes.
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
        // Storing the new handle in coroutine lets InitPanel's StopCoroutine(coroutine) reach the
        // instance that is running now, not the first one.
        coroutine = StartCoroutine(LeafletsTimer());
    }

    /// <summary>
    /// 体力值
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartActionValue()
    {
        // While isActionValue is set or stamina is full, the loop only polls once per second. A
        // refill round starts only when stamina is below the maximum.
        if (!isActionValue)
        {
            if (actionValue >= actionMaxValue)
            {
                yield return new WaitForSeconds(1);
            }
            else
            {
                actionSliderTimer.fillAmount = 0f;
                float elapsed = 0f;
                while (elapsed < 8f)
                {
                    yield return new WaitForSeconds(Time.deltaTime);
                    elapsed += Time.deltaTime;
                    // The fill grows from 0 to 1 over 8 seconds. At 4 s it is 0.5.
                    actionSliderTimer.fillAmount = elapsed / 8F;
                    actionSliderTimerText.text = (1 - elapsed).ToString("0.0");
                }
                elapsed = 0f;
                actionSliderTimer.gameObject.SetActive(false);
                actionSliderTimerBg.gameObject.SetActive(false);
                actionSliderTimerText.gameObject.SetActive(false);
                // The guard keeps actionValue from going past actionMaxValue after the 8-second
                // wait.
                if (actionValue < actionMaxValue)
                actionValue += 1;
                // The slider works on a 0–100 scale. Casting to float avoids integer division, so
                // 12 of 15 gives 80 rather than 0.
                actionSlider.value = ((float)actionValue / (float)actionMaxValue) * 100;
                actionSliderText.text = "体力值: " + actionValue + "/" + actionMaxValue;
                actionSliderPlusText.color = new Color(0.5f, 0.8f, 0.5f, 1);
                // The plus label is set fully opaque green, then DOTween fades its alpha to 0 over
                // 5 seconds with elastic easing.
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

    public void InitPanel(Building data, int layer = 0)
    {
        // Every entry into a building resets stamina to full at 15/15 and sets the leaflet cap to
        // 10.
        actionValue = 15;
        actionMaxValue = 15;
        leafletsMax = 10;
        storePosList = new List<GameObject>();
        this.data = data;
        // The list order matters: a store's Slot value indexes this list, so Pos1 is slot 0 and
        // Pos6 is slot 5. GameObject.Find gives null for a missing object, and that null stays in
        // the list.
        storePosList.Add(GameObject.Find("Pos1"));
        storePosList.Add(GameObject.Find("Pos2"));
        storePosList.Add(GameObject.Find("Pos3"));
        storePosList.Add(GameObject.Find("Pos4"));
        storePosList.Add(GameObject.Find("Pos5"));
        storePosList.Add(GameObject.Find("Pos6"));
        // data must already be assigned, because each floor handler reads data.Id. Any layer
        // outside 0–3 throws an IndexOutOfRangeException from the array.
        new Action[] { OnEnter1Floor, OnEnter2Floor, OnEnter3Floor, OnEnter4Floor }[layer]();
        leafletsText.text = UserData.user.Leaflets + " / " + leafletsMax;
        // The previous leaflet timer is stopped first, so reopening the panel never leaves two
        // timers adding leaflets.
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
        // These are saved before the store check, so the current building, floor and store list
        // stay recorded even when the player owns no store here.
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
        // Sets up the pathfinding manager over map, using the mask of the Wall layer and fixed
        // settings.
        Hotfix.IO.astarManager.InitManager(0.25f, LayerMask.GetMask("Wall"), true, true, map, 1);
        // Both report coroutines are stopped before being restarted, so changing floors does not
        // stack copies that each poll and spawn.
        if (startGenerateReportCoroutine != null)
        {
            StopCoroutine(startGenerateReportCoroutine);
        }
        if (generateReportCoroutine != null)
        {
            StopCoroutine(generateReportCoroutine);
        }
        startGenerateReportCoroutine = StartCoroutine(StartGenerateReport());
        generateReportCoroutine = StartCoroutine(GenerateReport());
        isInit = true;
        InitRefresh();
        foreach (var item in UserData.containers.Values)
        {
            // Each saved container is placed at the Shelf entry of the player's store model given
            // by its Position. If no own store model is set, none are placed.
            if (Hotfix.IO.storeManager.curmodel != null) Hotfix.IO.shelfcontainerManager.CreateShelfContainer(item, Hotfix.IO.storeManager.curmodel.Shelf[item.Position].transform.position);
        }
        foreach (var item in UserData.userCharacterDict.Values)
        {
            if (item.Working)
            {
                // Only characters marked Working are spawned as shop employees, at the position of
                // the store in the player's slot.
                Hotfix.IO.playercharacterManager.CreateShopEmployeeCharacter(item, Hotfix.IO.storeManager.GetStore(UserData.store.Slot).transform.position);
            }
        }
        StartCoroutine(offlineEarn());
    }

    public void OnBackBtn()
    {
        // Every character type, store and shelf container is cleared before saving, so nothing
        // from this scene carries over to the map.
        Hotfix.IO.playercharacterManager.ClearAllCustomerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllProcesserCharacter();
        Hotfix.IO.playercharacterManager.ClearAllShopEmployeeCharacter();
        Hotfix.IO.playercharacterManager.ClearAllSpecialCharacter();
        Hotfix.IO.playercharacterManager.ClearAllStoreManagerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllDoorKeeperCharacter();
        Hotfix.IO.storeManager.ClearAllStore();
        Hotfix.IO.shelfcontainerManager.ClearAllShelfContainer();
        // User data is saved before the load panel opens, with "user" as the argument.
        Hotfix.IO.gamedataManager.SaveUserData( "user");
        // These LoadData fields tell the load step to open the map panel and clear this panel. The
        // load panel is then opened to carry that out.
        LoadData.loadid = 2;
        LoadData.open.Add(PanelType.MapPanel);
        LoadData.clear.Add(PanelType.MainPanel);
        LoadData.bloadpanel = true;
        Hotfix.IO.panelManager.OpenPanel(PanelType.LoadPanel);
        return;
    }

    /// <summary>
    /// 判断是否在UI上
    /// </summary>
    /// <returns></returns>
	public bool IsPointerOverGameObject()
    {
        // On Android the check uses the first touch's fingerId, because the call without arguments
        // tests the mouse pointer. With no touches, the result is false.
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
    /// 每隔61秒拿一次顾客
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartGenerateReport()
    {
        // Report is started without waiting on it, so the 61-second interval is counted from its
        // start, not its end.
        StartCoroutine(Report());
        yield return new WaitForSeconds(61);
        // The newest handle is stored so that InitPanel can stop whichever instance is waiting
        // now.
        startGenerateReportCoroutine = StartCoroutine(StartGenerateReport());
    }

    /// <summary>
    /// 生成顾客
    /// </summary>
    /// <returns></returns>
    public IEnumerator GenerateReport()
    {
        // At most one report entry is used per second. Five queued entries take about five seconds
        // to drain.
        if (reportList.Count > 0)
        {
            // characterId goes up even for entries that spawn no customer, so ids can have gaps.
            characterId += 1;
            // Guest is stored as raw JSON, so its text is parsed again into a Customer. The
            // customer then gets the new id and a Rubbish built from that id and 1.
            Customer customer = JsonConvert.DeserializeObject<Customer>(reportList[0].Guest.ToString());
            customer.Id = characterId;
            customer.Rubbish = new Rubbish(customer.Id, 1);
            // Entries with SlotIndex -1 are dropped without spawning a character.
            if (reportList[0].SlotIndex != -1)
            {
                Hotfix.IO.playercharacterManager.CreateCustomerCharacter(customer, startPos, reportList[0]);
            }
            reportList.RemoveAt(0);
        }
        yield return new WaitForSeconds(1);
        generateReportCoroutine = StartCoroutine(GenerateReport());
    }
    /// <summary>
    /// 1层
    /// </summary>
    public void OnEnter1Floor()
    {
        // The chosen floor's button gets the highlighted sprite name and the other three get the
        // plain one. The other three handlers follow the same pattern.
        GameUtil.SetBackground("当前楼层", f1Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("楼层", f2Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("楼层", f3Btn.image, Model.AssetType.Atlas);
        GameUtil.SetBackground("楼层", f4Btn.image, Model.AssetType.Atlas);
        // The queue is emptied first, so customers fetched for the old floor never spawn on the
        // new one.
        reportList.Clear();
        Hotfix.IO.playercharacterManager.ClearAllCustomerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllProcesserCharacter();
        Hotfix.IO.playercharacterManager.ClearAllShopEmployeeCharacter();
        Hotfix.IO.playercharacterManager.ClearAllSpecialCharacter();
        Hotfix.IO.playercharacterManager.ClearAllStoreManagerCharacter();
        Hotfix.IO.playercharacterManager.ClearAllDoorKeeperCharacter();
        Hotfix.IO.storeManager.ClearAllStore();
        Hotfix.IO.shelfcontainerManager.ClearAllShelfContainer();
        // layer is set before the fetch because GetStoresByBuilding passes it on to the second
        // InitPanel.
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

    /// <summary>
    /// 根据建筑获取店铺列表
    /// </summary>
    /// <param name="buildingId"></param>
    /// <returns></returns>
    public IEnumerator GetStoresByBuilding(int buildingId, int layer)
    {
        customerList.Clear();
        int index = 0;
        // A placeholder Store(index, index) is made at each of the six positions. When the request
        // fails, these placeholders stay on screen.
        while (index < this.storePosList.Count)
        {
            Hotfix.IO.storeManager.CreateStore(new Store(index, index), this.storePosList[index].transform.position);
            index++;
        }
        // Model.Util.game is the server base. The whole URL is escaped in one step.
        string url = Uri.EscapeUriString(Model.Util.game + "/storesByBuilding?buildingId=" + buildingId + "&layer=" + layer);

        UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            // Only a success code goes on to build stores. Any other code just logs info.
            JsonResult jsonResult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

            if (jsonResult.code == (int)StatusType.success)
            {
                List<StoreModel> storeModelList = new List<StoreModel>();
                Store[] stores = JsonConvert.DeserializeObject<Store[]>(jsonResult.info.ToString());
                for (int i = 0; i < stores.Length; i++)
                {
                    // Nested fields come back as raw JSON objects, so each one is turned into text
                    // and parsed again into its real type, level by level.
                    stores[i].User = JsonConvert.DeserializeObject<User>(stores[i].User.ToString());
                    if (stores[i].Containers != null)
                    {
                        Container[] conList = JsonConvert.DeserializeObject<Container[]>(stores[i].Containers.ToString());
                        foreach (var item in conList)
                        {
                            if (item.UserItems != null)
                            {
                                item.UserItems = JsonConvert.DeserializeObject<UserItem[]>(item.UserItems.ToString());

                                // Empty item arrays skip the inner loop. Non-empty ones have each
                                // Item parsed again in the same way.
                                if (((UserItem[])item.UserItems).Length != 0)
                                {
                                    foreach (var userItem in ((UserItem[])item.UserItems))
                                    {
                                        userItem.Item = JsonConvert.DeserializeObject<Item>(userItem.Item.ToString());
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
                    // The placeholder in this store's slot is destroyed and replaced by the real
                    // store. Slot must be 0–5 to index storePosList.
                    Hotfix.IO.storeManager.DestroyStore(stores[i].Slot);
                    StoreModel storeModel = Hotfix.IO.storeManager.CreateStore(stores[i], this.storePosList[stores[i].Slot].transform.position);
                    storeModelList.Add(storeModel);
                    // For the player's own store, curmodel is set and the loop waits for
                    // GetStoreById to finish before handling the next store.
                    if (stores[i].User.Id == UserData.user.Id)
                    {
                        Hotfix.IO.storeManager.curmodel = storeModel;
                        yield return StartCoroutine(Model.Util.GetStoreById(this, stores[i].Id));
                    }
                }
                // The second InitPanel runs after every store is built, and InitStoreRefresh runs
                // after that.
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
            // Low stock means at most five item entries and none of them with an amount of 5 or
            // more.
            bool lowStock = UserData.userItemDict.Values.Count <= 5;
            if (lowStock)
            {
                foreach (var item in UserData.userItemDict.Values)
                {
                    if (item.Amount >= 5)
                    {
                        lowStock = false;
                    }
                }
            }
            // With items at amounts 2, 4 and 1 and gold at 800, the player is given 3000, so gold
            // becomes 3800 and the UI refreshes.
            if (lowStock && UserData.user.Gold <= 1000)
            {
                UserData.user.Gold += 3000;
                InitRefresh();
            }
            // The whole user state is sent as query parameters, including items and characters
            // serialized to JSON, then escaped.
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

                if (jsonResult.code != (int)StatusType.success)
                {
                    // Only a failure code is shown to the player. Network errors are just logged.
                    Model.IO.tipswindowManager.CreateTipsWindow("提示", jsonResult.info.ToString(), "确认", "取消", null);
                }
            }
        }
        // Every 3 seconds the loop repeats, even when there is no store. In that case it only
        // waits.
        yield return new WaitForSeconds(3f);
        yield return StartCoroutine(StoreSync());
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

                if (jsonResult.code == (int)StatusType.success)
                {
                    // info is parsed as an integer. Text that is not an integer makes int.Parse
                    // throw.
                    int earn = int.Parse(jsonResult.info.ToString());

                    if (earn > 0)
                    {
                        // The gold is credited before the dialog opens. Confirming and then
                        // finishing the ad credits the same amount again, so 200 becomes 400 in
                        // total.
                        UserData.user.Gold += earn;
                        InitRefresh();
                        Model.IO.tipswindowManager.CreateTipsWindow("", "获得离线收益:" + earn + "金币~", "看广告双倍领取", "取消", null).OnComplete(confirm =>
                        {
                            if (confirm)
                            {
                                Model.IO.adManager.LoadRewardAd();
                                // The ad starts loading first, and ShowRewardAd is called 0.1
                                // seconds later through the timer manager.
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
                    // StartHeart runs after any success reply, even when earn is 0. It does not
                    // run when the request or the status fails, and offlineEarn does not repeat.
                    StartHeart();
                }
                else
                {
                    Debug.Log(jsonResult.info.ToString());
                }
            }
        }
    }
}
