/*
 * Lists the current user's pending deliveries. Awake finds the back button and the scroll content,
 * then starts DeliveryList. DeliveryList fetches the deliveries, re-parses their nested JSON and
 * spawns one ArrivalTimeBtn per delivery under Content. InitRefresh, called by a row after a
 * collection succeeds, clears the rows and restarts the fetch. The stored coroutine handle lets it
 * stop a fetch still in flight, so two fetches never append rows together.
 */
using DG.Tweening;
using Hotfix;
using Newtonsoft.Json;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ArrivalTimePanel : MonoBehaviour
{
    public Button backbtn;
    public GameObject Content;
    public Coroutine deliverylistcoroutine;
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

        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        Content = GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View", "Viewport", "Content");
        backbtn.onClick.AddListener(OnHidePanel);
        deliverylistcoroutine = StartCoroutine(DeliveryList());
    }

    public void InitRefresh()
    {
        // Destroys every existing row first, so the new fetch starts from an empty list.
        foreach (Transform item in Content.transform)
        {
            GameUtil.SafeDestroy(item.gameObject);
        }
        if (deliverylistcoroutine != null) StopCoroutine(deliverylistcoroutine);
        deliverylistcoroutine = StartCoroutine(DeliveryList());
    }

    public IEnumerator DeliveryList()
    {
        string url = Model.Util.game + "/deliveryList?userId=" + UserData.user.Id;
        url = System.Uri.EscapeUriString(url);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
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

                // The info payload is parsed into deliveries whose nested fields still hold raw
                // JSON. Each level is parsed again from its string form: the items of each
                // delivery, then each item's Delivery and Item.
                Delivery[] deliveries = JsonConvert.DeserializeObject<Delivery[]>(result.info.ToString());
                foreach (var delivery in deliveries)
                {
                    delivery.DeliveryItems = JsonConvert.DeserializeObject<DeliveryItem[]>(delivery.DeliveryItems.ToString());
                    foreach (var deliveryItem in delivery.DeliveryItems)
                    {
                        deliveryItem.Delivery = JsonConvert.DeserializeObject<Delivery>(deliveryItem.Delivery.ToString());
                        deliveryItem.Item = JsonConvert.DeserializeObject<Item>(deliveryItem.Item.ToString());
                    }
                }

                for (int i = 0; i < deliveries.Length; i++)
                {
                    // Loads the row prefab as a child of Content and attaches an ArrivalTimeBtn,
                    // which InitBtn then fills from the matching delivery.
                    var btn = GameUtil.AddComponent<ArrivalTimeBtn>(Model.IO.assetManager.LoadGameObject("ArrivalTimeBtn", false, Content.transform, true, AssetType.Resources, AssetType.Prefab));
                    btn.InitBtn(deliveries[i]);
                }
                
            }
        }
    }

    /// <summary>
    /// Closes this panel through the panel manager.
    /// </summary>
    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.ArrivalTimePanel);
    }
}
