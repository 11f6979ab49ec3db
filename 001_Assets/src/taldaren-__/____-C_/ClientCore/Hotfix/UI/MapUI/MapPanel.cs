using TencentMap;
using TencentMap.CoordinateSystem;
using TencentMap.Services.Tiles.Mapbox;
using TencentMap.MapUI;
using TencentMap.MapUI.Event;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using System.Collections;
using System;
using System.Collections.Generic;
using Object = System.Object;
using UnityEngine.Events;
using Newtonsoft.Json;
using Hotfix;
using Util = Model.Util;

public class MapPanel : MonoBehaviour
{
    public LocationManager locationManager;
    public Text nameText;
    public Text goldText;
    public Slider slider;
    public bool isView;

    private void Awake()
    {
        InitPanel();
    }

    private void Start()
    {
        nameText.text = UserData.user.Nick;
        goldText.text = UserData.user.Gold.ToString();
        StartCoroutine(Viwe());
    }

    private void Update()
    {
        IsPointerOverGameObject();
    }

    public void InitPanel()
    {
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "UP", "Icon", "Name");
        goldText = GameUtil.GetChildComponent<Text>(gameObject, "UP", "Gold", "Gold");
        slider = GameUtil.GetChildComponent<Slider>(gameObject, "Mask", "Slider");
    }

    public bool IsPointerOverGameObject()
    {
        if (Application.platform == RuntimePlatform.Android && Input.touchCount > 0)
        {
            return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        }
        return EventSystem.current.IsPointerOverGameObject();
    }
    private void FixedUpdate()
    {
        slider.value += Time.deltaTime*10;
    }
    public IEnumerator Viwe()
    {
        string url = Uri.EscapeUriString(Util.game + "/viwe?x=39.898193&y=116.586023");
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
                Building data = JsonConvert.DeserializeObject<Building>(jsonresult.info.ToString());
                OnHidePanel();
                {
                    IO.playercharacterManager.ClearAllProcesserCharacter();
                    IO.processingManager.ClearAllProcessing();
                    IO.buildingManager.ClearAllBuilding();
                    LoadData.loadid = 3;
                    LoadData.open.Add(PanelType.Main);
                    LoadData.clear.Add(PanelType.Map);
                    LoadData.bloadpanel = true;
                    LoadData.action = () =>
                    {
                        GameUtil.GetComponent<MainPanel>(IO.panelManager.OpenPanel(PanelType.Main).container).InitPanel(data);
                    };
                }                
                IO.panelManager.OpenPanel(PanelType.Model);
            }
        }
    }    

    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.Map);
    }
}
