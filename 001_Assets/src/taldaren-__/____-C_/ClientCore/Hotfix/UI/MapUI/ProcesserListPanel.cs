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


public class ProcesserListPanel : MonoBehaviour
{
    public BuildingModel buildingModel;
    public ProcessingModel processingData;
    public Coordinate coordinate;
    public Button backbtn;
    public GameObject Content;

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
        backbtn = GameUtil.GetChildComponent<Button>(gameObject,"BG", "BackBtn");
        Content = GameUtil.GetChildGameObject(gameObject, "Scroll View","Viewport", "Content");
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
        string url = Uri.EscapeUriString(Util.game + "/processerList");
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
                UserCharacter[] ucs = JsonConvert.DeserializeObject<UserCharacter[]>(jsonresult.info.ToString());
                for (int i = 0; i < ucs.Length; i++)
                {
                    ucs[i].Character = JsonConvert.DeserializeObject<Character>(ucs[i].Character.ToString());
                    GameObject uc = Model.IO.assetManager.LoadGameObject("ProcesserListBtn", false, Content.transform, true, new AssetType[] { AssetType.UI, AssetType.Prefab });
                    GameUtil.AddComponent<ProcesserListBtn>(uc).InitBtn(ucs[i],coordinate,buildingModel,processingData);
                }
            }
        }
    }

    private void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.ProcesserList);
    }
}
