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

public class ProcessingGoodsPanel : MonoBehaviour
{
    public List<DeliveryItem> list;
    public Processing data;
    public Store store;
    public Button backbtn;
    public Text buytext;
    public Button processingbuybtn;
    public GameObject content;

    private void Awake()
    {
        list = new List<DeliveryItem>();
    }

    private void Start()
    {
        InitPanel();
    }

    private void Update()
    {

    }

    private void InitPanel()
    {
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        buytext = GameUtil.GetChildComponent<Text>(gameObject, "BuyText");
        processingbuybtn = GameUtil.GetChildComponent<Button>(gameObject, "BuyBtn");
        content = GameUtil.GetChildGameObject(gameObject, "Scroll View", "Viewport", "Content");
        backbtn.onClick.AddListener(OnHidePanel);
        processingbuybtn.onClick.AddListener(OnProcessingBuyBtn);
        StartCoroutine(ProcessingItemList());
    }

    public void OnProcessingBuyBtn()
    {
        StartCoroutine(ProcessingBuy());
    }

    public IEnumerator ProcessingItemList()
    {
        string url = Uri.EscapeUriString(Util.game + "/processingItemList?id=" + data.Id);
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
                Item[] items = JsonConvert.DeserializeObject<Item[]>(jsonresult.info.ToString());
                foreach(Item item in items)
                {
                    GameObject processinggoodsbtn = Model.IO.assetManager.LoadGameObject("ProcessingGoodsBtn", true, content.transform, true, new AssetType[] { AssetType.UI, AssetType.Prefab });
                    GameUtil.AddComponent<ProcessingGoodsBtn>(processinggoodsbtn).InitBtn(new DeliveryItem(item),data,store);
                }
            }
        }
    }

    public IEnumerator ProcessingBuy()
    {
        string json = JsonConvert.SerializeObject(list.ToArray());
        Debug.Log(json);
        string url = Uri.EscapeUriString(Util.game + "/processingBuy?deliveryItems=" + json + "&processingId=" + data.Id + "&storeId=" + store.Id);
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
                foreach (DeliveryItem item in list)
                {
                    item.Amount = 0;
                }
                list.Clear();
                IO.panelManager.ClearPanel(PanelType.ArchitectureInfo);
                IO.panelManager.ClearPanel(PanelType.ProcessingStoreList);
                OnHidePanel();
                if (jsonresult.info == null) yield break;
                UserCharacter usercharacter = JsonConvert.DeserializeObject<UserCharacter>(jsonresult.info.ToString());
                usercharacter.Character = JsonConvert.DeserializeObject<Character>(usercharacter.Character.ToString());
                IO.playercharacterManager.CreateProcesserCharacter(usercharacter, new Coordinate(usercharacter.FromX, usercharacter.FromY), new Coordinate(usercharacter.ToX, usercharacter.ToY));
            }
        }
    }

    private void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.ProcessingGoods);
    }
}
