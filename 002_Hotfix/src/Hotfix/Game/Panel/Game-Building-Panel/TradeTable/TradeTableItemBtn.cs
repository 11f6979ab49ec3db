/*
 * Drives one item row in the trade table panel, in one of two modes chosen by InitBtn. Type 1 rows
 * stand for entries listed on the table: the main button sends outTradeTable and the buy button
 * sends userBuy. Type 2 rows stand for the player's own stock and open PutTradeTablePanel. Both
 * requests are GETs to the game server; on success they move the row's amount into
 * UserData.userItemDict, drop the item from the table's UserItems and rebuild TradeTablePanel,
 * which must already be registered with the panel manager. Awake must fill the child references
 * before the data overload of InitBtn runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Hotfix
{
    public class TradeTableItemBtn : MonoBehaviour
    {
        /// <summary>
        /// Row entry set by InitBtn(UserItem, int); its Id, Amount and Price feed the request query
        /// strings.
        /// </summary>
        public UserItem data;
        public Image iconimage;
        public Text nametext;
        public Text infotext;
        public Button btn;
        public Button buybtn;

        private void Awake()
        {
            InitBtn();
        }

        /// <summary>
        /// Finds the Icon, Name, Info, Btn and BuyBtn children by name and binds BuyBtn to
        /// OnUserBuy; the main Btn gets its listener later, per type.
        /// </summary>
        public void InitBtn()
        {
            iconimage = gameObject.GetChildComponent<Image>("Icon");
            nametext = gameObject.GetChildComponent<Text>("Name");
            infotext = gameObject.GetChildComponent<Text>("Info");
            btn = gameObject.GetChildComponent<Button>("Btn");

            buybtn = gameObject.GetChildComponent<Button>("BuyBtn");
            buybtn.onClick.AddListener(OnUserBuy);
        }

        /// <summary>
        /// Fills the row from data using iconimage, nametext, btn and buybtn found in Awake, so it
        /// must run after Awake.
        /// </summary>
        public void InitBtn(UserItem data, int type)
        {
            this.data = data;
            GameUtil.SetBackground(data.Item.Img.ToString(), iconimage, AssetType.Image);

            nametext.text = data.Item.Name;

            // Type 1 shows the row's own Price as the selling price, e.g. Price 5 and Amount 3
            // read as 5 and 3 left; any other type hides the buy button and shows the catalog
            // Item.Price instead.
            if (type == 1)
            {
                GameUtil.SetBackground("下架按钮@2x", btn.image, AssetType.Image);
                infotext.text = "售价: " + data.Price + "元" + "\n" + "剩余: " + data.Amount + "件";
                btn.onClick.AddListener(OnOutTradeTable);
            }
            else
            {
                buybtn.gameObject.SetActive(false);
                GameUtil.SetBackground("上架按钮@2x", btn.image, AssetType.Image);
                infotext.text = "进价: " + data.Item.Price + "元" + "\n" + "剩余: " + data.Amount + "件";
                btn.onClick.AddListener(OnShowTradeTablePanel);
            }
        }


        /// <summary>
        /// Opens PutTradeTablePanel through the panel manager and hands it this row's entry.
        /// </summary>
        public void OnShowTradeTablePanel()
        {
            PutTradeTablePanel panel =
                GameUtil.GetComponent<PutTradeTablePanel>(IO.panelManager.OpenPanel(PanelType.PutTradeTablePanel).container);
            panel.InitPanel(data);
        }

        public void OnOutTradeTable()
        {
            StartCoroutine(OutTradeTable());
        }

        public void OnUserBuy()
        {
            StartCoroutine(UserBuy());
        }

        /// <summary>
        /// Takes this row's whole amount off the table: the query sends data.Id, the open table's
        /// id, data.Amount and the current store id, e.g.
        /// userItemId=7&amp;tradeTableId=2&amp;amount=3&amp;storeId=4.
        /// </summary>
        public IEnumerator OutTradeTable()
        {
            TradeTablePanel panel = GameUtil.GetComponent<TradeTablePanel>(IO.panelManager
                .GetPanelInfo(PanelType.TradeTablePanel).container);

            string url = Util.game + "/outTradeTable?" +
                         "userItemId=" + data.Id
                         + "&tradeTableId=" + panel.data.Id
                         + "&amount=" + data.Amount
                         + "&storeId=" + UserData.store.Id;
            // EscapeUriString escapes only characters not allowed anywhere in a URI, leaving ?, &
            // and = in place as separators.
            url = Uri.EscapeUriString(url);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();

            // Transport or HTTP failures are only logged; no local state or UI changes.
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                //反序列化结果
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                // Any code other than success leaves local data untouched.
                if (result.code == (int)StatusType.success)
                {
                    Item item = data.Item;
                    bool bitem = false;
                    // Adds the amount to every stock entry that holds the same catalog item, not
                    // only the first one.
                    foreach (var stockItem in UserData.userItemDict.Values)
                    {
                        if (stockItem.Item.Id == data.Item.Id)
                        {
                            stockItem.Amount += data.Amount;
                            bitem = true;
                        }
                    }

                    // With no matching stock entry, a new UserItem copying the catalog Item is
                    // built, shown as a type 2 row under Content1, and added to the dictionary.
                    if (!bitem)
                    {
                        // An empty info keeps data.Id as the new entry's id and dictionary key;
                        // otherwise info is parsed as the new id, and int.Parse throws on
                        // non-numeric text. Dictionary.Add throws if that key is already present.
                        if (string.IsNullOrEmpty(result.info.ToString()))
                        {
                            UserItem useritem = new UserItem(data.Id,
                                new Item(item.Id, item.Name, item.BigType, item.MainType, item.Price, item.Img,
                                    item.Des),
                                data.Amount, data.Price);
                            GameObject go = Model.IO.assetManager.LoadGameObject("TradeTableItemBtn", false,
                                panel.Content1.transform,
                                true,
                                AssetType.Prefab, AssetType.ResObj);
                            TradeTableItemBtn btn = GameUtil.AddComponent<TradeTableItemBtn>(go);
                            btn.InitBtn(useritem, 2);
                            UserData.userItemDict.Add(data.Id, useritem);
                        }
                        else
                        {
                            UserItem useritem = new UserItem(int.Parse(result.info.ToString()),
                                new Item(item.Id, item.Name, item.BigType, item.MainType, item.Price, item.Img,
                                    item.Des),
                                data.Amount, data.Price);
                            GameObject go = Model.IO.assetManager.LoadGameObject("TradeTableItemBtn", false,
                                panel.Content1.transform,
                                true,
                                AssetType.Prefab, AssetType.ResObj);
                            TradeTableItemBtn btn = GameUtil.AddComponent<TradeTableItemBtn>(go);
                            btn.InitBtn(useritem, 2);
                            UserData.userItemDict.Add(useritem.Id, useritem);
                        }
                    }

                    data.Amount -= data.Amount;
                    if (data.Amount == 0)
                    {
                        // Rebuilds the table's UserItems without any entry for this catalog item,
                        // so all listings with the same Item.Id go, not just this row.
                        List<UserItem> list = new List<UserItem>();
                        foreach (var userItem in panel.data.UserItems)
                        {
                            if (userItem.Item.Id == data.Item.Id)
                            {
                                continue;
                            }
                            else
                            {
                                list.Add(userItem);
                            }
                        }

                        panel.data.UserItems = list.ToArray();
                    }

                    // Rebuilds both content lists from panel.data.UserItems and
                    // UserData.userItemDict.
                    panel.InitRefresh();
                }
            }
        }

        /// <summary>
        /// Buys this row's listing: same query shape as OutTradeTable but sent to /userBuy, and on
        /// success it also charges gold and refreshes the main panel.
        /// </summary>
        public IEnumerator UserBuy()
        {
            TradeTablePanel panel = GameUtil.GetComponent<TradeTablePanel>(IO.panelManager
                .GetPanelInfo(PanelType.TradeTablePanel).container);

            string url = Util.game + "/userBuy?" +
                         "userItemId=" + data.Id
                         + "&tradeTableId=" + panel.data.Id
                         + "&amount=" + data.Amount
                         + "&storeId=" + UserData.store.Id;
            url = Uri.EscapeUriString(url);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();

            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                //反序列化结果
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (result.code == (int)StatusType.success)
                {
                    Item item = data.Item;
                    bool bitem = false;
                    foreach (var stockItem in UserData.userItemDict.Values)
                    {
                        if (stockItem.Item.Id == data.Item.Id)
                        {
                            stockItem.Amount += data.Amount;
                            bitem = true;
                        }
                    }

                    if (!bitem)
                    {
                        // The new entry reuses the table's Item object instead of copying it; its
                        // id is data.Id when info is empty, otherwise the parsed info.
                        UserItem useritem = new UserItem(string.IsNullOrEmpty(result.info.ToString()) ? data.Id : int.Parse(result.info.ToString()), item, data.Amount, data.Price);
                        UserData.userItemDict.Add(useritem.Id, useritem);
                    }
                    // Charges Price per unit times the amount, e.g. 5 × 3 = 15 gold; this runs
                    // before Amount is zeroed below, which keeps the total nonzero.
                    UserData.user.Gold -= data.Price * data.Amount;
                    // Redraws the main panel so the new gold total shows; requires MainPanel to be
                    // registered.
                    IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();

                    data.Amount -= data.Amount;
                    if (data.Amount == 0)
                    {
                        List<UserItem> list = new List<UserItem>();
                        foreach (var userItem in panel.data.UserItems)
                        {
                            if (userItem.Item.Id == data.Item.Id)
                            {
                                continue;
                            }
                            else
                            {
                                list.Add(userItem);
                            }
                        }

                        panel.data.UserItems = list.ToArray();
                    }

                    panel.InitRefresh();
                }
            }
        }
    }
}
