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


public class StoreShelfItemPanel : MonoBehaviour
{
    public List<DeliveryItem> deliveryItemList;
    public Store storeData;
    public Container data;
    public GameObject Content;
    public Button backBtn;
    public Button buyBtn;

    void Awake()
    {
        deliveryItemList = new List<DeliveryItem>();
        Content = GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View", "Viewport", "Content");
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        buyBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BuyBtn");
        backBtn.onClick.AddListener(OnHidePanel);
        buyBtn.onClick.AddListener(OnBuyBtn);
    }


    void Start()
    {
        ((Info)panelManager.OpenPanel(PanelType.StoreCharacterBagPanel)).container.GetComponent<StoreCharacterBagPanel>().InitPanel(false);
    }



    public void InitPanel(Store storeData, Container data)
    {
        Camera.main.gameObject.GetComponent<CameraMove>().isMove = false;
        this.storeData = storeData;
        this.data = data;
        foreach (UserItem userItem in (UserItem[])data.UserItems)
        {
            assetManager.LoadGameObject("StoreShelfItemBtn", false, Content.transform, true, AssetType.AssetBundle, AssetType.Streaming).AddComponent<StoreShelfItemBtn>().InitBtn(userItem);
        }
    }


    public void OnBuyBtn()
    {
        StartCoroutine(UserBuy());
    }

    public IEnumerator UserBuy()
    {
        Debug.Log(JsonConvert.SerializeObject(deliveryItemList));
        var url = Uri.EscapeUriString(Model.Util.game + "/userBuy?storeId=" + storeData.Id + "&storeId2=" + UserData.store.Id + "&deliveryItems=" + JsonConvert.SerializeObject(deliveryItemList));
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
                OnHidePanel();
            }

        }
    }
    public void OnHidePanel()
    {
        Camera.main.gameObject.GetComponent<CameraMove>().isMove = true;
        panelManager.ClearPanel(PanelType.StoreShelfItemPanel);
        panelManager.ClearPanel(PanelType.StoreCharacterBagPanel);
    }
}
