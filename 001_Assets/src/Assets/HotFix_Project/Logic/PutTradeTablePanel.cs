/*
 * Shows a popup for placing one inventory item on the open trade table, letting the player pick a
 * quantity and a price with two sliders. The chosen values go to the game server. Awake resolves
 * the child widgets and hooks up the buttons, and InitPanel(UserItem) must follow to bind the item
 * and set the ranges. After a success reply, Sale reduces the bound inventory stock and merges the
 * quantity into the TradeTablePanel's UserItems, or appends a new entry and button. It then
 * refreshes that panel and clears itself.
 */
using Model;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Hotfix
{
    public class PutTradeTablePanel : MonoBehaviour
    {
        /// <summary>
        /// The inventory entry being offered, kept by reference, so Sale's reduction of Amount is
        /// visible wherever this same object is held.
        /// </summary>
        public UserItem data;
        public Text currentinventorytext;
        public Text pricerangetext;
        public Text amounttext;
        public Text pricetext;
        public Slider amountslider;
        public Slider priceslider;
        public Button backbtn;
        public Image iconimage;
        public Button putshelfbtn;
        public Button amountremovebtn;
        public Button amountaddbtn;
        public Button priceremovebtn;
        public Button priceaddbtn;
        public Button closebtn;

        private void Awake()
        {
            InitPanel();
        }
        public void InitPanel()
        {
            // Widget lookups follow fixed child paths under this GameObject and depend on the
            // prefab keeping those node names.
            currentinventorytext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "CurrentInventory");
            pricerangetext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "PriceRange");
            amounttext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "AmountSlider", "Handle Slide Area", "Handle", "Text");
            pricetext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "PriceSlider", "Handle Slide Area", "Handle", "Text");

            amountslider = GameUtil.GetChildComponent<Slider>(gameObject, "BG", "AmountSlider");
            priceslider = GameUtil.GetChildComponent<Slider>(gameObject, "BG", "PriceSlider");

            backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
            iconimage = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Image", "Icon");
            putshelfbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "PutShelfBtn");
            amountremovebtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "AmountRemoveBtn");
            amountaddbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "AmountAddBtn");
            priceremovebtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "PriceRemoveBtn");
            priceaddbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "PriceAddBtn");
            closebtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "CloseBtn");

            // Both the back and close buttons just clear this panel; only the put button sends a
            // request.
            backbtn.onClick.AddListener(OnHidePanel);
            putshelfbtn.onClick.AddListener(OnSaleBtn);
            closebtn.onClick.AddListener(OnHidePanel);
            amountremovebtn.onClick.AddListener(OnAmountRemoveBtn);
            amountaddbtn.onClick.AddListener(OnAmountAddBtn);
            priceremovebtn.onClick.AddListener(OnPriceRemoveBtn);
            priceaddbtn.onClick.AddListener(OnPriceAddBtn);
        }
        /// <summary>
        /// The quantity range is 1 up to the stock on hand, and the price range is the stored price
        /// up to 50 more. For example, stock 8 at price 20 allows 1-8 items at 20-70. Listeners are
        /// added again on each call.
        /// </summary>
        public void InitPanel(UserItem data)
        {
            this.data = data;
            GameUtil.SetBackground(data.Item.Img.ToString(), iconimage, AssetType.Icon);
            currentinventorytext.text = "当前库存：" + data.Amount;
            pricerangetext.text = "价格区间：" + data.Price + "-" + (data.Price + 50);
            amountslider.minValue = 1;
            amountslider.maxValue = data.Amount;

            priceslider.minValue = data.Price;
            priceslider.maxValue = data.Price + 50;

            pricetext.text = data.Price.ToString();

            // Labels show the value cast to int, which truncates fractions, matching the casts
            // used when the request is built.
            amountslider.onValueChanged.AddListener((float f) =>
            {
                amounttext.text = ((int)amountslider.value).ToString();
            });
            priceslider.onValueChanged.AddListener((float f) =>
            {
                pricetext.text = ((int)priceslider.value).ToString();
            });

        }
        /// <summary>
        /// Starts the request coroutine so the frame loop is not blocked while waiting for the
        /// server.
        /// </summary>
        public void OnSaleBtn()
        {
            StartCoroutine(Sale());
        }
        public void OnAmountRemoveBtn()
        {
            // Setting Slider.value clamps it into the slider's range, so repeated presses stop at
            // the ends.
            amountslider.value = amountslider.value - 1;
        }
        public void OnAmountAddBtn()
        {
            amountslider.value = amountslider.value + 1;
        }
        public void OnPriceRemoveBtn()
        {
            priceslider.value = priceslider.value - 1;
        }
        public void OnPriceAddBtn()
        {
            priceslider.value = priceslider.value + 1;
        }
        public IEnumerator Sale()
        {
            // Requires the TradeTablePanel to be registered with the panel manager. Its data.Id
            // names the target table, and its data and Content1 receive the result.
            TradeTablePanel panel = GameUtil.GetComponent<TradeTablePanel>(IO.panelManager.GetPanelInfo(PanelType.TradeTablePanel).container);
            // The query carries the inventory entry id, the table id, the truncated amount and
            // price, and the store id.
            string url = Util.game + "/onTradeTable?userItemId=" + data.Id + "&tradeTableId=" + panel.data.Id + "&amount=" + (int)amountslider.value + "&price=" + (int)priceslider.value+"&storeId="+UserData.store.Id;
            // Escapes characters that cannot appear in a URI while keeping the query's separators.
            url = System.Uri.EscapeUriString(url);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            // Errors are only written to the log. Nothing local changes and the popup stays up.
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                var jsonresult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                // Local state changes only when the reply's code equals the success status.
                if (jsonresult.code == (int)StatusType.success)
                {
                    // Stock drops by the offered quantity, for example 8 minus 8 leaves 0. At zero
                    // the entry is removed from UserData.userItemDict.
                    data.Amount -= (int)amountslider.value;
                    Debug.Log(data.Amount);
                    var info = data.Item;
                    if (data.Amount == 0)
                    {
                        UserData.userItemDict.Remove(data.Id);
                    }
                    // Each table entry with a matching Item.Id gets the quantity added and its
                    // price replaced. The loop checks every entry, so all matches are updated.
                    bool isEqual = false;
                    if (panel.data.UserItems != null)
                    {
                        foreach (var item in panel.data.UserItems)
                        {
                            if (item.Item.Id == data.Item.Id)
                            {
                                isEqual = true;
                                item.Amount += (int)amountslider.value;
                                item.Price = (int)priceslider.value;
                            }
                        }
                    }

                    // With no match, a new entry is appended, and its id depends on the reply's
                    // info.
                    if (isEqual == false)
                    {
                        // An empty info keeps the inventory entry's id. A non-empty one must parse
                        // as an int, and it becomes the table entry's id.
                        if (string.IsNullOrEmpty(jsonresult.info.ToString()))
                        {
                            // Copies the inventory item's fields into a fresh Item for the table
                            // entry.
                            UserItem itemdata = new UserItem(this.data.Id, new Item(info.Id, info.Name, info.BigType, info.MainType, info.Price
                    , info.Img, info.Des), (int)amountslider.value, (int)priceslider.value);

                            // Instantiates the TradeTableItemBtn prefab under Content1 and
                            // initialises it with the new entry.
                            TradeTableItemBtn tradeTableItemBtn =
                                GameUtil.AddComponent<TradeTableItemBtn>(Model.IO.assetManager.LoadGameObject("TradeTableItemBtn", false, panel.Content1.transform, true, AssetType.Prefab, AssetType.Item));
                            tradeTableItemBtn.InitBtn(itemdata, 1);
                            // Arrays cannot grow, so the current entries (or an empty list when
                            // null) are copied, extended and stored back as a new array.
                            List<UserItem> list = panel.data.UserItems != null ? panel.data.UserItems.ToList() : new List<UserItem>();
                            list.Add(itemdata);
                            panel.data.UserItems = list.ToArray();
                        }
                        else
                        {
                            UserItem itemdata = new UserItem(int.Parse(jsonresult.info.ToString()), new Item(info.Id, info.Name, info.BigType, info.MainType, info.Price
            , info.Img, info.Des), (int)amountslider.value, (int)priceslider.value);

                            TradeTableItemBtn tradeTableItemBtn =
                                GameUtil.AddComponent<TradeTableItemBtn>(Model.IO.assetManager.LoadGameObject("TradeTableItemBtn", false, panel.Content1.transform, true, AssetType.Prefab, AssetType.Item));
                            tradeTableItemBtn.InitBtn(itemdata, 1);
                            List<UserItem> list;
                            if (panel.data.UserItems != null)
                            {
                                list = panel.data.UserItems.ToList();
                            }
                            else
                            {
                                list = new List<UserItem>();
                            }
                            list.Add(itemdata);
                            panel.data.UserItems = list.ToArray();
                        }
                    }

                    // The table panel is refreshed before this popup is cleared, so it shows the
                    // updated entries.
                    panel.InitRefresh();
                    OnHidePanel();

                }
            }
        }
        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.PutTradeTablePanel);
        }
    }
}
