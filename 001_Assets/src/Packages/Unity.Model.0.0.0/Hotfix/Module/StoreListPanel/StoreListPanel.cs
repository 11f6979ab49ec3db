using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Hotfix;
using Fantasy;
using Fantasy.Map;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using static Hotfix.IO;
using static Model.IO;


public class StoreListPanel : MonoBehaviour
{
    public GameObject content1;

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


    public void InitPanel()
    {
        content1 = GameUtil.GetChildGameObject(gameObject, "Scroll View1", "Viewport", "Content");
        Button backBtn = GameUtil.GetChildComponent<Button>(gameObject, "BackBtn");
        backBtn.onClick.AddListener(OnHidePanel);
        StartCoroutine(BuyedStores());
    }

    public IEnumerator MyStoreList()
    {
        var url = Uri.EscapeUriString(Model.Util.game + "/myStoreList");
        var webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            var response = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (response.code == 1)
            {
                Store[] stores = JsonConvert.DeserializeObject<Store[]>(response.info.ToString());
                foreach (var store in stores)
                {
                    StoreListBtn btn = GameUtil.AddComponent<StoreListBtn>(assetManager.LoadGameObject("StoreListBtn", false, content1.transform, true, AssetType.AssetBundle, AssetType.Streaming));
                    btn.InitBtn(store);
                }

            }
        }
    }

    public IEnumerator BuyedStores()
    {
        var url = Uri.EscapeUriString(Model.Util.game + "/BuyedStores");
        var webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            var response = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (response.code == 1)
            {
                Store[] stores = JsonConvert.DeserializeObject<Store[]>(response.info.ToString());
                foreach (var store in stores)
                {
                    StoreListBtn btn = GameUtil.AddComponent<StoreListBtn>(assetManager.LoadGameObject("StoreListBtn", false, content1.transform, true, AssetType.AssetBundle, AssetType.Streaming));
                    btn.InitBtn(store);
                }

            }

        }
    }

    public void OnHidePanel()
    {
        panelManager.ClearPanel(PanelType.StoreListPanel);
    }
}
