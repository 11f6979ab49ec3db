/*
 * Drives one floor of a building: it lays out store slots, reacts to clicks on them, and moves to
 * other panels. InitPanel sets the building and layer that every later step reads.
 * GetStoresByBuilding creates four placeholder stores whose positions depend on the building's
 * Sharp value, then fills them with stores fetched from the game server. A click on an empty store
 * records its Slot and opens the name input. OnConfirmBtn then runs CreateStore, which on success
 * enters the main panel through OnEnterMain. Panel switches set the static LoadData fields first
 * and then open LoadPanel.
 */
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FloorInfoPanel : MonoBehaviour
{
    /// <summary>
    /// Set by InitPanel. Its Id is sent as the building id and its Sharp picks the slot layout, so
    /// it must be assigned before OnConfirmBtn, OnEnterFloor or GetStoresByBuilding run.
    /// </summary>
    public Building data;
    public int layer;
    /// <summary>
    /// Holds the slot of the last empty store clicked in Update; OnConfirmBtn reads it later, so
    /// the click must come before the confirm.
    /// </summary>
    public int Slot;
    public Text infoText;
    public GameObject showinputpanel;
    public InputField inputfield;
    public Button confirmbtn;
    public Button closebtn;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // ScreenToWorldPoint returns a Vector3, and the assignment to Vector2 drops z, which
            // is what the 2D point query needs.
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            int mask = LayerMask.GetMask("Clickable");
            Collider2D[] hits = Physics2D.OverlapPointAll(mousePos, mask);
            if (hits.Length != 0)
            {
                // Only the first collider is examined; any other clickable collider at the same
                // point is ignored.
                if (hits[0].tag == "Store")
                {
                    StoreModel storeModel = Hotfix.GameUtil.GetComponent<StoreModel>(hits[0].gameObject);
                    // A store with no User is treated as unowned, so the name input is opened
                    // instead of entering the store.
                    if (storeModel.data.User == null)
                    {
                        Slot = storeModel.data.Slot;
                        showinputpanel.SetActive(true);
                    }
                    else
                    {
                        // Owned stores are entered in both branches; when the owner is not the
                        // logged-in user, a tips window is also shown.
                        if (storeModel.data.User.Id == UserData.user.Id)
                        {
                            StartCoroutine(OnEnterMain(storeModel.data.Id));
                        }
                        else
                        {
                            StartCoroutine(OnEnterMain(storeModel.data.Id));
                            Model.IO.tipswindowManager.CreateTipsWindow("提示", "进入别人的店铺了", "确认", "取消");
                        }
                    }
                }
            }
        }
    }

    public void OnConfirmBtn()
    {
        // Uses the input field text as typed; CreateStore escapes it and sends an empty string for
        // null.
        StartCoroutine(CreateStore(inputfield.text, data.Id, layer, Slot));
        // The input panel closes at once, before the server has answered.
        showinputpanel.SetActive(false);
    }

    public void OnEnterFloor()
    {
        Hotfix.IO.storeManager.ClearAllStore();
        LoadData.loadid = 3;
        LoadData.open.Add(PanelType.FloorPanel);
        LoadData.clear.Add(PanelType.FloorInfoPanel);
        LoadData.bloadpanel = true;
        // The delegate captures this rather than a copy, so it reads whatever data holds when the
        // load step invokes it.
        LoadData.action = delegate
        {
            FloorPanel panel = Hotfix.GameUtil.GetComponent<FloorPanel>(Hotfix.IO.panelManager.GetPanelInfo(PanelType.FloorPanel).container);
            panel.data = data;
        };
        Hotfix.IO.panelManager.OpenPanel(PanelType.LoadPanel);
    }

    public IEnumerator OnEnterMain(int id)
    {
        // Yielding on the nested coroutine waits for the store fetch to finish before the stores
        // are cleared and the switch to MainPanel is queued.
        yield return StartCoroutine(Util.GetStoreById<FloorInfoPanel>(this, id));
        Hotfix.IO.storeManager.ClearAllStore();
        LoadData.loadid = 4;
        LoadData.open.Add(PanelType.MainPanel);
        LoadData.clear.Add(PanelType.FloorInfoPanel);
        LoadData.bloadpanel = true;
        Hotfix.IO.panelManager.OpenPanel(PanelType.LoadPanel);
    }

    public void InitPanel(Building data, int layer)
    {
        this.data = data;
        this.layer = layer;
    }

    public IEnumerator GetStoresByBuilding(int buildingId, int layer)
    {
        string url = Uri.EscapeUriString(Util.game + "/storesByBuilding?buildingId=" + buildingId + "&layer=" + layer);
        using UnityEngine.Networking.UnityWebRequest webrequest = UnityEngine.Networking.UnityWebRequest.Get(url);
        // The coroutine pauses here until the response arrives; the using declaration disposes the
        // request when the coroutine ends.
        yield return webrequest.SendWebRequest();
        // Network and HTTP failures are only logged, so no stores are created.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                // The info field is turned back into JSON text and parsed a second time as a Store
                // array.
                Store[] stores = JsonConvert.DeserializeObject<Store[]>(result.info.ToString());
                // Each case creates four placeholder stores, built with arguments 0 to 3, at fixed
                // world positions. Cases 2, 3 and 4 use identical positions, and any other Sharp
                // value creates none.
                switch (data.Sharp)
                {
                    case 0:
                        {
                            Hotfix.IO.storeManager.CreateStore(new Store(0, 0), new Vector3(-13, 22, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(1, 1), new Vector3(17f, 27f, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(2, 2), new Vector3(-12.3f, -27.5f, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(3, 3), new Vector3(11, -43, 0));
                        }
                        break;
                    case 1:
                        {
                            Hotfix.IO.storeManager.CreateStore(new Store(0, 0), new Vector3(-1, 22, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(1, 1), new Vector3(-3, 16, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(2, 2), new Vector3(-3, -24, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(3, 3), new Vector3(14, -47, 0));
                        }
                        break;
                    case 2:
                        {
                            Hotfix.IO.storeManager.CreateStore(new Store(0, 0), new Vector3(16, 22, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(1, 1), new Vector3(20, -28, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(2, 2), new Vector3(-11, -27, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(3, 3), new Vector3(-16, 12, 0));
                        }
                        break;
                    case 3:
                        {
                            Hotfix.IO.storeManager.CreateStore(new Store(0, 0), new Vector3(16, 22, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(1, 1), new Vector3(20, -28, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(2, 2), new Vector3(-11, -27, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(3, 3), new Vector3(-16, 12, 0));
                        }
                        break;
                    case 4:
                        {
                            Hotfix.IO.storeManager.CreateStore(new Store(0, 0), new Vector3(16, 22, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(1, 1), new Vector3(20, -28, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(2, 2), new Vector3(-11, -27, 0));
                            Hotfix.IO.storeManager.CreateStore(new Store(3, 3), new Vector3(-16, 12, 0));
                        }
                        break;
                }
                // Each server store replaces the data of the placeholder at its Slot. For example,
                // with Sharp 0 a store with Slot 2 fills the model placed at (-12.3, -27.5). Its
                // User field is parsed from JSON into a User object before InitRefresh redraws the
                // model.
                foreach (Store store in stores)
                {
                    StoreModel model = Hotfix.IO.storeManager.GetStore(store.Slot);
                    model.data = store;
                    model.data.User = JsonConvert.DeserializeObject<User>(store.User.ToString());
                    model.InitRefresh();
                }
            }
            else
            {
                Debug.Log(result.info.ToString());
            }
        }
    }

    public IEnumerator CreateStore(string name, int buildingId, int layer, int slot)
    {
        // EscapeDataString encodes only the name, so characters such as & or = in it cannot split
        // the query.
        string url = Util.game + "/createStore?name=" + Uri.EscapeDataString(name ?? "") + "&buildingId=" + buildingId + "&layer=" + layer + "&slot=" + slot;
        using UnityEngine.Networking.UnityWebRequest webrequest = UnityEngine.Networking.UnityWebRequest.Get(url);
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
                StoreModel model = Hotfix.IO.storeManager.GetStore(slot);
                // info carries the new store id as text; int.Parse throws if it is not an integer.
                model.data.Id = int.Parse(result.info.ToString());
                model.data.Slot = slot;
                model.data.Name = name;
                // Setting the local owner to the current user means a later click on this slot
                // takes the owned-store branch in Update.
                model.data.User = UserData.user;
                StartCoroutine(OnEnterMain(model.data.Id));
            }
        }
    }

    private void OnHidePanel()
    {
        Hotfix.IO.storeManager.ClearAllStore();
        Hotfix.IO.panelManager.ClearPanel(PanelType.FloorInfoPanel);
    }
}
