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
using Hotfix;
using Util = Model.Util;

public class ProcessingPanel : MonoBehaviour
{
    public Button backbtn;
    public GameObject content;

    private void Awake()
    {
        InitPanel();
    }

    private void Start()
    {
       
    }

    private void Update()
    {

    }

    private void InitPanel()
    {
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        content = GameUtil.GetChildGameObject(gameObject, "Scroll View", "Viewport", "Content");
        backbtn.onClick.AddListener(OnHidePanel);
        StartCoroutine(ProcessingList());
    }

    public IEnumerator ProcessingList()
    {
        string url = Uri.EscapeUriString(Util.game + "/processingList?x=39.898193&y=116.586023" + "&range=" + 18);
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
                if (jsonresult.info == null) yield break;
                Processing[] processings = JsonConvert.DeserializeObject<Processing[]>(jsonresult.info.ToString());
                foreach (Processing processing in processings)
                {
                    GameObject processingbtn = Model.IO.assetManager.LoadGameObject("ProcessingBtn", true, content.transform, true, new AssetType[] { AssetType.UI, AssetType.Prefab });
                    GameUtil.AddComponent<ProcessingBtn>(processingbtn).InitBtn(processing);
                }
            }
        }
    }

    private void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.Processing);
    }
}
