/*
 * Builds the player's store list. Awake finds the scroll content and back button and starts a
 * request to the BuyedStores endpoint. For each returned store it spawns one StoreListBtn row
 * under content1. The back button clears the panel through panelManager.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Newtonsoft.Json;
using Model;
using IO = Hotfix.IO;
using GameUtil = Hotfix.GameUtil;

public class StoreListPanel : MonoBehaviour
{
    /// <summary>
    /// 自己的店铺
    /// </summary>
    public GameObject content1;

    private void Awake()
    {
        InitPanel();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InitPanel()
    {
        // Rows are parented to this Content node, so content1 must be found before BuyedStores
        // spawns anything.
        content1 = GameUtil.GetChildGameObject(gameObject, "Scroll View1", "Viewport" , "Content" );


        var back = GameUtil.GetChildComponent<Button>(gameObject, "BackBtn");

        back.onClick.AddListener(OnHidePanel);
        // The request starts as soon as the panel is created and needs no arguments.
        StartCoroutine(BuyedStores());
    }

    public IEnumerator MyStoreList()
    {
        var url = Util.game + "/myStoreList" ;
        url = Uri.EscapeUriString(url);
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            string json = webrequest.downloadHandler.text;
            var result = JsonConvert.DeserializeObject<JsonResult>(json);
            if (result.code == (int)StatusType.success)
            {
                var stores = JsonConvert.DeserializeObject<Store[]>(result.info.ToString());
                foreach (Store item in stores)
                {
                    var btn = GameUtil.AddComponent<StoreListBtn>(Model.IO.assetManager.LoadGameObject("StoreListBtn",false,content1.transform,true,AssetType.Prefab,AssetType.GameObject));
                    btn.InitBtn(item);
                }
            }
        }
    }

    public IEnumerator BuyedStores()
    {
        var url = Util.game + "/BuyedStores" ;
        url = Uri.EscapeUriString(url);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            string json = webrequest.downloadHandler.text;
            var result = JsonConvert.DeserializeObject<JsonResult>(json);
            if (result.code == (int)StatusType.success)
            {
                // info arrives as a JSON token, so it is turned back into text with ToString and
                // parsed as a Store array; an empty array spawns no rows.
                var stores = JsonConvert.DeserializeObject<Store[]>(result.info.ToString());
                foreach (Store item in stores)
                {
                    // Loads the StoreListBtn prefab under content1 and adds the component, which
                    // runs its Awake wiring before InitBtn fills the row.
                    var btn = GameUtil.AddComponent<StoreListBtn>(Model.IO.assetManager.LoadGameObject("StoreListBtn", false, content1.transform, true, AssetType.Prefab, AssetType.GameObject));
                    btn.InitBtn(item);
                }
            }
        }
    }


    public void OnHidePanel()
    {
        // Back only clears this panel and sends no request.
        IO.panelManager.ClearPanel(PanelType.StoreListPanel);
    }
}
