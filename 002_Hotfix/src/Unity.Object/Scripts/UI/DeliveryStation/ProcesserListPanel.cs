/*
 * Fetches the processer characters from the processerList endpoint and adds one ProcesserListBtn
 * row per character under the scroll view Content. Awake finds the back button and Content, then
 * starts ProcesserList at once. The InitPanel overloads store the coordinate, building and
 * processing that each row receives. Rows copy these fields only when the response arrives, after
 * at least one yield, so the overloads must be called before then for the rows to get them.
 */
using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using TencentMap.CoordinateSystem;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ProcesserListPanel : MonoBehaviour
{
    public BuildingModel buildingModel;
    public ProcessingModel processingData;

    public Coordinate coordinate;
    public Button backbtn;
    public GameObject Content;

    void Awake()
    {
        InitPanel();
    }
    void Start()
    {
        

    }


    void Update()
    {
       
    }

    private void InitPanel()
    {
        //initUI
        backbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "BackBtn");
        Content = GameUtil.GetChildGameObject(this.gameObject, "Scroll View", "Viewport", "Content");
        //AddListener
        backbtn.onClick.AddListener(OnHidePanel);

        StartCoroutine(ProcesserList());

    }

    public void InitPanel(Coordinate coordinate)
    {
        this.coordinate = coordinate;
    }
    public void InitPanel(BuildingModel buildingModel)
    {
        this.buildingModel = buildingModel;
    }
    public void InitPanel(ProcessingModel processingData)
    {
        this.processingData = processingData;
    }

    public IEnumerator ProcesserList()
    {
        //Uri.EscapeUriString方法 不会转义保留字符，因此当Uri需要指明保留字符和非法字符时，要使用开一个Uri重载
        string url = Uri.EscapeUriString(Util.game + "/processerList");
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            // The reply is a JsonResult envelope. On success, info is turned back into a JSON
            // string and parsed as a UserCharacter array. Each Character field is then reparsed
            // the same way into a typed Character before the row reads its Name.
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                  UserCharacter[] datas=JsonConvert.DeserializeObject<UserCharacter[]>(result.info.ToString());
                  for(int i=0;i< datas.Length;i++)
                  {
                    datas[i].Character = JsonConvert.DeserializeObject<Character>(datas[i].Character.ToString());
                    ProcesserListBtn btn = GameUtil.AddComponent<ProcesserListBtn>(Model.IO.assetManager.LoadGameObject("ProcesserListBtn", false, Content.transform, true, AssetType.Data, AssetType.Filse));
                    btn.InitBtn(datas[i], coordinate,buildingModel, processingData);
                  }
            }
        }
    }

    private void OnHidePanel()
    {
        // The back button removes this panel through the panel manager under
        // PanelType.ProcesserListPanel.
        Hotfix.IO.panelManager.ClearPanel(PanelType.ProcesserListPanel);
    }
}
