/*
 * Controls the floor selection panel of one building. InitPanel(Building) must run first: it
 * records the building, collects the six scene anchors Pos1 to Pos6 and places a placeholder store
 * on each. A floor button then requests that floor's stores, unpacks their nested JSON, rebuilds
 * each store model at its slot's anchor and loads details of the user's own store with State 0. It
 * then opens the main panel for that floor and closes this one. The map button instead hands a map
 * load to the load panel.
 */
using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using IO = Hotfix.IO;

public class FloorPanel : MonoBehaviour
{
    public Building data;
    public int layer;
    public Button floor1btn;
    public Button floor2btn;
    public Button floor3btn;
    public Button floor4btn;
    public Button rankingbtn;
    public Button mapbtn;
    public Button shoplistbtn;

    /// <summary>
    /// Anchor objects indexed by store slot, so a store's Slot must lie in 0 to 5 to find its
    /// position.
    /// </summary>
    public List<GameObject> gos;

    private void Awake()
    {
        InitPanel();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void InitPanel()
    {
        floor1btn = GameUtil.GetChildComponent<Button>(this.gameObject, "Scroll View", "Viewport", "Content", "Floor1Btn");
        floor2btn = GameUtil.GetChildComponent<Button>(this.gameObject, "Scroll View", "Viewport", "Content", "Floor2Btn");
        floor3btn = GameUtil.GetChildComponent<Button>(this.gameObject, "Scroll View", "Viewport", "Content", "Floor3Btn");
        floor4btn = GameUtil.GetChildComponent<Button>(this.gameObject, "Scroll View", "Viewport", "Content", "Floor4Btn");
        rankingbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "RankingBtn");
        mapbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "MapBtn");
        shoplistbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "ShopListBtn");
        floor1btn.onClick.AddListener(OnEnter1Floor);
        floor2btn.onClick.AddListener(OnEnter2Floor);
        floor3btn.onClick.AddListener(OnEnter3Floor);
        floor4btn.onClick.AddListener(OnEnter4Floor);
        rankingbtn.onClick.AddListener(OnShowRankingPanel);
        mapbtn.onClick.AddListener(OnEnterMap);
        shoplistbtn.onClick.AddListener(OnShowStoreListPanel);
    }

    public void InitPanel(Building data)
    {
        gos=new List<GameObject>();
        GameUtil.GetGameObjectConvertedToTag("Map");
        this.data = data;
        gos.Add(GameObject.Find("Pos1"));
        gos.Add(GameObject.Find("Pos2"));
        gos.Add(GameObject.Find("Pos3"));
        gos.Add(GameObject.Find("Pos4"));
        gos.Add(GameObject.Find("Pos5"));
        gos.Add(GameObject.Find("Pos6"));
        for (int i = 0; i < gos.Count; i++)
        {
            // Each anchor gets a Store built from its index; anchor 2 gets new Store(2, 2).
            IO.storeManager.CreateStore(new Store(i, i), gos[i].transform.position);
        }
    }

    public void OnShowRankingPanel()
    {
        IO.panelManager.OpenPanel(PanelType.RankingPanel);
    }

    public void OnShowStoreListPanel()
    {
        IO.panelManager.OpenPanel(PanelType.StoreListPanel);
    }

    public void OnEnter1Floor()
    {
        // Floor buttons map to zero-based layers: Floor1Btn sends layer 0 and Floor4Btn sends
        // layer 3.
        layer = 0;
        StartCoroutine(GetStoresByBuilding(data.Id, layer));
    }
    public void OnEnter2Floor()
    {
        layer = 1;
        StartCoroutine(GetStoresByBuilding(data.Id, layer));
    }
    public void OnEnter3Floor()
    {
        layer = 2;
        StartCoroutine(GetStoresByBuilding(data.Id, layer));
    }
    public void OnEnter4Floor()
    {
        layer = 3;
        StartCoroutine(GetStoresByBuilding(data.Id, layer));
    }

    public void OnEnterMap()
    {
        // Characters and stores are cleared before the load panel opens; LoadData tells it to open
        // MapPanel and clear FloorPanel.
        IO.playercharacterManager.ClearAllProcesserCharacter();
        IO.storeManager.ClearAllStore();
        LoadData.loadid = 2;
        LoadData.open.Add(PanelType.MapPanel);
        LoadData.clear.Add(PanelType.FloorPanel);
        LoadData.bloadpanel = true;
        IO.panelManager.OpenPanel(PanelType.LoadPanel);
    }

    public IEnumerator GetStoresByBuilding(int buildingId, int layer)
    {
        // Building 5 on layer 2 gives .../storesByBuilding?buildingId=5&layer=2.
        string url = Uri.EscapeUriString(Util.game + "/storesByBuilding?buildingId=" + buildingId + "&layer=" + layer);
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonresult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (jsonresult.code == (int)StatusType.success)
            {
                List<StoreModel> storeModelList=new List<StoreModel>();
                Store[] stores = JsonConvert.DeserializeObject<Store[]>(jsonresult.info.ToString());
                for (int i = 0; i < stores.Length; i++)
                {
                    // The first deserialization leaves nested objects as JSON values; User,
                    // Containers, their UserItems and Item, and UserCharacter with its Character
                    // are each turned back into text and parsed into their own types.
                    stores[i].User = JsonConvert.DeserializeObject<User>(stores[i].User.ToString());
                    // Stores without containers keep Containers null, and containers without items
                    // or a character skip those steps.
                    if (stores[i].Containers != null)
                    {
                        Container[] containers = JsonConvert.DeserializeObject<Container[]>(stores[i].Containers.ToString());
                        foreach (var it in containers)
                        {
                            if (it.UserItems != null)
                            {
                                it.UserItems = JsonConvert.DeserializeObject<UserItem[]>(it.UserItems.ToString());
                                if (((UserItem[])it.UserItems).Length != 0)
                                {
                                    foreach (var it2 in (UserItem[])it.UserItems)
                                    {
                                        it2.Item= JsonConvert.DeserializeObject<Item>(it2.Item.ToString());
                                    }
                                }
                            }
                            if(it.UserCharacter!=null)
                            {
                                UserCharacter userCharacter = JsonConvert.DeserializeObject<UserCharacter>(it.UserCharacter.ToString());
                                userCharacter.Character = JsonConvert.DeserializeObject<Character>(userCharacter.Character.ToString());
                                it.UserCharacter = userCharacter;
                            }

                        }
                        stores[i].Containers = containers;//处理后的容器
                    }

                  
                    IO.storeManager.DestroyStore(stores[i].Slot);//清空已有的数据
             
                    // gos must already hold the anchors from InitPanel(Building); a Slot outside 0
                    // to 5 throws an index exception here.
                    StoreModel storeModel = IO.storeManager.CreateStore(stores[i], gos[stores[i].Slot].transform.position);
                    storeModelList.Add(storeModel);


                    // The matching store becomes curmodel, and the loop waits for GetStoreById to
                    // finish before handling the next store.
                    if (stores[i].User.Id == UserData.user.Id  && stores[i].State == 0)//找个人店铺
                    { 
                        IO.storeManager.curmodel = storeModel;
                        yield return StartCoroutine(Util.GetStoreById<FloorPanel>(this, stores[i].Id));
                    }
                }
                // After every store is placed, the main panel opens with the building, anchors and
                // layer, and this panel is cleared.
                MainPanel mainPanel = GameUtil.GetComponent<MainPanel>(IO.panelManager.OpenPanel(PanelType.MainPanel).container);
                mainPanel.data = data;
                mainPanel.storePosList = gos;
                mainPanel.InitPanel(data, layer);
                IO.panelManager.ClearPanel(PanelType.FloorPanel);
               
            }
            else
            {
                // A non-success code logs the server's info and leaves this panel open.
                Debug.Log(jsonresult.info.ToString());
            }
        }
    }
}
