using TencentMap;
using TencentMap.CoordinateSystem;
using TencentMap.MapUI;
using TencentMap.MapUI.Event;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Object = System.Object;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.Networking;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Hotfix;
using Util = Model.Util;

public class ProcessingStoreListPanel : MonoBehaviour
{
    public GameObject content;
    public ProcessingModel ProcessingData;

    private void Awake()
    {

    }

    private void Start()
    {
        InitPanel();
    }

    private void Update()
    {

    }

    public void InitPanel()
    {
        content = GameUtil.GetChildGameObject(gameObject, "Scroll View", "Viewport", "Content");
        GameUtil.GetChildComponent<Button>(gameObject, "BackBtn").onClick.AddListener(OnHidePanel);
        StartCoroutine(MyStoreList());
    }

    public IEnumerator MyStoreList()
    {
        string url = Uri.EscapeUriString(Util.game + "/myStoreList");
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonresult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (jsonresult.code == 1)
            {
                Store[] stores = JsonConvert.DeserializeObject<Store[]>(jsonresult.info.ToString());
                foreach (Store store in stores)
                {
                    GameObject processingliststorebtn = Model.IO.assetManager.LoadGameObject("ProcessingStoreListBtn", false, content.transform, true, new AssetType[] { AssetType.UI, AssetType.Prefab });
                    GameUtil.AddComponent<ProcessingStoreListBtn>(processingliststorebtn).InitBtn(store);
                }
            }
        }
    }

    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.ProcessingStoreList);
    }
}
