/*
 * Shows the items of one Processing for purchase into a chosen store and submits the cart. Callers
 * set data and store after OpenPanel. Awake only creates the cart list, and Start runs InitPanel,
 * which wires the buttons and starts ProcessingItemList to build the ProcessingGoodsBtn rows.
 * Those rows add DeliveryItem entries to list. The buy button sends the list through
 * ProcessingBuy, which on success charges gold, refreshes MainPanel, closes the related panels and
 * may create a processer character.
 */
using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using TencentMap.CoordinateSystem;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ProcessingGoodsPanel : MonoBehaviour
{
    public List<DeliveryItem> list;
    public Processing data;
    public Store store;
    public Button backbtn;
    public Text buytext;
    public Button processingbuybtn;

    public GameObject content;

    void Awake()
    {
        // Every opened panel starts with an empty cart; the rows append to this list.
        list = new List<DeliveryItem>();
    }

    void Start()
    {
        // InitPanel runs from Start rather than Awake because it reads data.Id for the request. In
        // Awake, data would not yet be set by the opener.
        InitPanel();
    }

    void Update()
    {

    }

    private void InitPanel()
    {
        //initUI
        backbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "BackBtn");
        buytext= GameUtil.GetChildComponent<Text>(this.gameObject, "BuyText");
        processingbuybtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BuyBtn");
        content = GameUtil.GetChildGameObject(this.gameObject, "Scroll View", "Viewport", "Content");

        //AddListener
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
        //Uri.EscapeUriString方法 不会转义保留字符，因此当Uri需要指明保留字符和非法字符时，要使用开一个Uri重载
        string url = Uri.EscapeUriString(Util.game + "/processingItemList?id="+data.Id);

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
                if (result.info == null) yield break;
                Item[] items= JsonConvert.DeserializeObject<Item[]>(result.info.ToString());
                foreach(Item item in items)
                {
                    ProcessingGoodsBtn btn = GameUtil.AddComponent<ProcessingGoodsBtn>(Model.IO.assetManager.LoadGameObject("ProcessingGoodsBtn", true, content.transform, true, AssetType.Data, AssetType.Filse));
                    // Each item is wrapped in a new DeliveryItem, so every row owns a separate
                    // cart entry.
                    btn.InitBtn(new DeliveryItem(item), data,store);
                }
             
            }
        }
    }


    public IEnumerator ProcessingBuy()
    {
        // The whole cart goes out as one JSON array in the deliveryItems query value.
        // EscapeDataString escapes reserved characters such as & and = inside the JSON so they do
        // not split the query. The ids are appended as they are.
        string all= JsonConvert.SerializeObject(list.ToArray());
        Debug.Log(all);
        //Uri.EscapeUriString方法 不会转义保留字符，因此当Uri需要指明保留字符和非法字符时，要使用开一个Uri重载
         string url = Util.game + "/processingBuy?deliveryItems=" + Uri.EscapeDataString(all)+"&processingId="+this.data.Id+"&storeId="+store.Id;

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

                // Gold is charged locally only after the server reports success. Each entry costs
                // Price times Amount; for example, price 5 and amount 3 take 15 gold. The amount
                // is then reset to 0.
                foreach (DeliveryItem item in list)
                {
                    UserData.user.Gold -= item.Item.Price * item.Amount;
                    item.Amount = 0;
                }
                // MainPanel's InitRefresh is called only when that panel is open.
                if (Hotfix.IO.panelManager.IsOpenPanel(PanelType.MainPanel)) Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();
                list.Clear();
                Hotfix.IO.panelManager.ClearPanel(PanelType.BuildingPanel);
                Hotfix.IO.panelManager.ClearPanel(PanelType.ProcessingStoreListPanel);

                // The panel is cleared before the optional result is read. The remaining steps run
                // in the same frame with no further yield.
                OnHidePanel();

                // A null info ends the method with no character to create.
                if (result.info == null) {
                    //之前存货 
                    yield break;
                }
                // When info holds a UserCharacter, its Character is reparsed into a typed
                // Character. A processer character is then created with coordinates built from
                // FromX/FromY and ToX/ToY.
                UserCharacter userCharacter= JsonConvert.DeserializeObject<UserCharacter>(result.info.ToString());
                userCharacter.Character = JsonConvert.DeserializeObject<Character>(userCharacter.Character.ToString());
                Hotfix.IO.playercharacterManager.CreateProcesserCharacter(userCharacter, new Coordinate(userCharacter.FromX,userCharacter.FromY), new Coordinate(userCharacter.ToX, userCharacter.ToY));

            }
        }
    }


    private void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.ProcessingGoodsPanel);

    }
}
