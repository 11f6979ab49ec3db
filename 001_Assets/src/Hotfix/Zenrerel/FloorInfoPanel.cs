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

public class FloorInfoPanel : MonoBehaviour
{
    public Building data;

    public int layer;
    public int Slot;

    public Text infoText;

    public GameObject showinputpanel;
    public InputField inputfield;
    public Button confirmbtn;
    public Button closebtn;

    private void Awake()
    {

    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


        if (Input.GetMouseButtonDown(0))//点击店铺进入进入主界面
        {
            Collider2D[] cols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition),
                LayerMask.GetMask("Clickable"));
            if (cols.Length > 0)
            {
                if (cols[0].tag == "Store")
                {
                    StoreModel model = GameUtil.GetComponent<StoreModel>(cols[0].gameObject);
                    if (model.data.User == null)
                    {
                        Slot = model.data.Slot;
                        showinputpanel.SetActive(true);
                    }
                    else
                    {
                        if (model.data.User.Id == UserData.user.Id)
                            StartCoroutine(OnEnterMain(model.data.Id));
                        else
                        {
                            StartCoroutine(OnEnterMain(model.data.Id));
                            Model.IO.tipswindowManager.CreateTipsWindow("提示", "进入别人的店铺了", "确认", "取消");
                        }
                    }
                }
            }
        }
    }

    public void OnConfirmBtn()
    {
        StartCoroutine(CreateStore(inputfield.text, data.Id, layer, Slot));
        showinputpanel.SetActive(false);
    }

    public void OnEnterFloor()
    {
        IO.storeManager.ClearAllStore();
        LoadData.loadid = 3;
        LoadData.open.Add(PanelType.FloorPanel);
        LoadData.clear.Add(PanelType.FloorInfoPanel);
        LoadData.bloadpanel = true;
        LoadData.action = () =>
        {
            GameUtil.GetComponent<FloorPanel>(((Info)IO.panelManager.GetPanelInfo(PanelType.FloorPanel)).container).data = data;
        };
        IO.panelManager.OpenPanel(PanelType.WaitPanel);
    }

    public IEnumerator OnEnterMain(int id)
    {
        yield return StartCoroutine(Util.GetStoreById<FloorInfoPanel>(this, id));
        IO.storeManager.ClearAllStore();//必须要等前面那个协程执行完后
        LoadData.loadid = 4;
        LoadData.open.Add(PanelType.MainPanel);
        LoadData.clear.Add(PanelType.FloorInfoPanel);
        LoadData.bloadpanel = true;
        IO.panelManager.OpenPanel(PanelType.WaitPanel);
    }

    public void InitPanel(Building data, int layer)
    {
        this.data = data;
        this.layer = layer;
    }

    public IEnumerator GetStoresByBuilding(int buildingId, int layer)
    {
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
            if (jsonresult.code == (long)ECode.Success)
            {
                Store[] stores = JsonConvert.DeserializeObject<Store[]>(jsonresult.info.ToString());
               
                switch(data.Sharp)
                {
                    case (int)shape.shape1://第一种形状
                        IO.storeManager.CreateStore(new Store(0, 0), new Vector3(-13, 22, 0));
                        IO.storeManager.CreateStore(new Store(1, 1), new Vector3(17, 27, 0));
                        IO.storeManager.CreateStore(new Store(2, 2), new Vector3(-12.3f, -27.5f, 0));
                        IO.storeManager.CreateStore(new Store(3, 3), new Vector3(11, -43, 0));
                        break;
                    case (int)shape.shape2:
                        IO.storeManager.CreateStore(new Store(0, 0), new Vector3(-1, 22, 0));
                        IO.storeManager.CreateStore(new Store(1, 1), new Vector3(-3, 16, 0));
                        IO.storeManager.CreateStore(new Store(2, 2), new Vector3(-3, -24,0));
                        IO.storeManager.CreateStore(new Store(3, 3), new Vector3(14, -47,0));
                        break;
                    case (int)shape.shape3:
                        IO.storeManager.CreateStore(new Store(0, 0), new Vector3(16, 22, 0));
                        IO.storeManager.CreateStore(new Store(1, 1), new Vector3(20, -28, 0));
                        IO.storeManager.CreateStore(new Store(2, 2), new Vector3(-11, -27, 0));
                        IO.storeManager.CreateStore(new Store(3, 3), new Vector3(-16, 12, 0));
                        break;
                    case (int)shape.shape4:
                        IO.storeManager.CreateStore(new Store(0, 0), new Vector3(16, 22, 0));
                        IO.storeManager.CreateStore(new Store(1, 1), new Vector3(20, -28, 0));
                        IO.storeManager.CreateStore(new Store(2, 2), new Vector3(-11, -27, 0));
                        IO.storeManager.CreateStore(new Store(3, 3), new Vector3(-16, 12, 0));
                        break;
                    case (int)shape.shape5:
                        IO.storeManager.CreateStore(new Store(0, 0), new Vector3(16, 22, 0));
                        IO.storeManager.CreateStore(new Store(1, 1), new Vector3(20, -28, 0));
                        IO.storeManager.CreateStore(new Store(2, 2), new Vector3(-11, -27, 0));
                        IO.storeManager.CreateStore(new Store(3, 3), new Vector3(-16, 12, 0));
                        break;
                }


                    for (int i = 0; i < stores.Length; i++)
                {
                    StoreModel storeModel = IO.storeManager.GetStore(stores[i].Slot);
                    storeModel.data = stores[i];
                    storeModel.data.User = JsonConvert.DeserializeObject<User>(stores[i].User.ToString());
                    storeModel.InitRefresh();
                }
            }
            else
            {
                Debug.Log(jsonresult.info.ToString());
            }
        }
    }
    public IEnumerator CreateStore(string name, int buildingId, int layer, int slot)
    {
        string url = Uri.EscapeUriString(Util.game + "/createStore?name=" + name + "&buildingId=" + buildingId + "&layer=" + layer + "&slot=" + slot);
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonresult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (jsonresult.code == (long)ECode.Success)
            {
                StoreModel model = IO.storeManager.GetStore(slot);

                model.data.Id = int.Parse(jsonresult.info.ToString());
                model.data.Slot = slot;
                model.data.Name = name;
                model.data.User = UserData.user;
                StartCoroutine(OnEnterMain(model.data.Id));
            }
        }
    }

    private void OnHidePanel()
    {
        IO.storeManager.ClearAllStore();
        IO.panelManager.ClearPanel(PanelType.FloorInfoPanel);
    }

}
