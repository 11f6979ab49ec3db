/*
 * Fetches the user's stores from the myStoreList endpoint and adds one ProcessingStoreListBtn row
 * per store. ProcessingData holds the ProcessingModel whose data those rows pass on to
 * ProcessingGoodsPanel. InitPanel runs from Start: it finds content, wires BackBtn and starts the
 * request.
 */
using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ProcessingStoreListPanel:MonoBehaviour
{
    public ProcessingModel ProcessingData;

    public GameObject content;

    void Awake()
    {

    }

    void Start()
    {
        InitPanel();
    }

    void Update()
    {
        
    }

    public void InitPanel()
    {
        //initUI
        content = GameUtil.GetChildGameObject(this.gameObject, "Scroll View", "Viewport", "Content");

        //listenter
        Button hidebtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BackBtn");
        hidebtn.onClick.AddListener(OnHidePanel);
        StartCoroutine(MyStoreList());
    }

    public IEnumerator MyStoreList()
    {
        //Uri.EscapeUriString方法 不会转义保留字符，因此当Uri需要指明保留字符和非法字符时，要使用开一个Uri重载
        string url = Uri.EscapeUriString(Util.game + "/myStoreList");

        UnityWebRequest webrequest = UnityWebRequest.Get(url);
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
                // On success, info is turned back into a JSON string and parsed as a Store array,
                // and each store gets its own row.
                Store[] stores= JsonConvert.DeserializeObject<Store[]>(result.info.ToString());
                foreach(Store data in stores)
                {
                    ProcessingStoreListBtn btn= GameUtil.AddComponent<ProcessingStoreListBtn>(Model.IO.assetManager.LoadGameObject("ProcessingStoreListBtn", false, content.transform, true, AssetType.Data, AssetType.Filse));
                    btn.InitBtn(data);

                }
            }
        }
    }
    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.ProcessingStoreListPanel);
    }
}
