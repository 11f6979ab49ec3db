/*
 * One goods entry in ShelfPanel, used for two lists. Mode 1 is an item already on the shelf: it
 * shows its selling price and is taken off sale when clicked. Any other mode is an item in the
 * bag: it shows the purchase price and opens PutShelfPanel. Taking off sale sends an outSale
 * request for the whole amount. On success, that amount moves back into UserData.userItemDict, the
 * goods are dropped from the shelf's item array, and the open ShelfPanel rebuilds both lists.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace Hotfix
{
    public class ShelfItemBtn:MonoBehaviour
    {
        public UserItem data;
        public Image iconimage;
        public Text nametext;
        public Text infotext;
        public Button btn;
        private void Awake()
        {
            InitBtn();
        }
        public void InitBtn()
        {
            iconimage = GameUtil.GetChildComponent<Image>(this.gameObject,"Icon");
            nametext = GameUtil.GetChildComponent<Text>(this.gameObject,"Name");
            infotext = GameUtil.GetChildComponent<Text>(this.gameObject,"Info");
            btn = GameUtil.GetChildComponent<Button>(this.gameObject,"Btn");
        }
        /// <summary>
        /// The listener is added here, not in Awake, because the click action depends on the mode;
        /// each call adds one more listener.
        /// </summary>
        public void InitBtn(UserItem data,int type)
        {
            this.data = data;
            GameUtil.SetBackground(data.Item.Img.ToString(), iconimage, AssetType.ShopItemIcon,AssetType.ShelfSprite);
            nametext.text = data.Item.Name;
            if (type == 1)
            {
                infotext.text = "售价: "+data.Price+"元\n剩余: " +data.Amount+"件";
                btn.onClick.AddListener(OutSale);
            }
            else
            {
                infotext.text = "进价: " + data.Item.Price + "元\n剩余: " + data.Amount + "件";
                btn.onClick.AddListener(OnShowPutShelfPanel);

            }
        }
        public void OnShowPutShelfPanel()
        {
            var info=IO.panelManager.OpenPanel(PanelType.PutShelfPanel);
            var panel=GameUtil.GetComponent<PutShelfPanel>(info.container);
            panel.InitPanel(data);
        }
        public void OutSale()
        {
           StartCoroutine(Sale());
        }
        public IEnumerator Sale()
        {
            // ShelfPanel must be open: its container supplies containerId, and its lists are what
            // gets rebuilt afterwards.
            var panel =GameUtil.GetComponent<ShelfPanel>(IO.panelManager.GetPanelInfo(PanelType.ShelfPanel).container);
            // amount is the full shelf stock, so the request always takes the whole entry off
            // sale.
            string url = Uri.EscapeUriString(Model.Util.game + "/outSale?userItemId=" + data.Id + "&containerId=" + panel.data.Id+"&amount="+data.Amount+"&storeId="+UserData.store.Id);
            using UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            if(webrequest.isNetworkError||webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if(result.code==(int)StatusType.success)
                {
                    Item item2 = data.Item;
                    bool bitem = false;
                    // Every bag entry whose goods Id matches receives the amount, so bitem stays
                    // false only when the bag has none of these goods.
                    foreach (var item in UserData.userItemDict.Values)
                    {
                        if(item.Item.Id==data.Item.Id)
                        {
                            item.Amount += data.Amount;
                            bitem =true;
                        }
                    }
                    if(!bitem)
                    {
                        // When info is empty, the new bag entry reuses the shelf entry's Id as its
                        // key. Otherwise info is parsed as the new entry's Id, and a non-numeric
                        // value makes int.Parse throw.
                        if(string.IsNullOrEmpty(result.info.ToString()))
                        {
                            // A new Item is built from the old fields, so the bag entry does not
                            // share the Item object with the shelf entry.
                            UserItem useritem = new UserItem(data.Id,new Item(item2.Id,item2.Name,item2.BigType,item2.MainType,item2.Price,item2.Img,item2.Des),data.Amount,data.Price);
                            GameObject go = Model.IO.assetManager.LoadGameObject("ShelfItemBtn",false,panel.Content1.transform,true,AssetType.UIPanel,AssetType.ShelfCommands);
                            ShelfItemBtn btn = GameUtil.AddComponent<ShelfItemBtn>(go);
                            btn.InitBtn(useritem,2);
                            UserData.userItemDict.Add(data.Id,useritem);
                            
                        }
                        else
                        {
                            UserItem useritem = new UserItem(int.Parse(result.info.ToString()),new Item(item2.Id,item2.Name,item2.BigType,item2.MainType,item2.Price,item2.Img,item2.Des),data.Amount,data.Price);
                            GameObject go = Model.IO.assetManager.LoadGameObject("ShelfItemBtn",false,panel.Content1.transform,true,AssetType.UIPanel,AssetType.ShelfCommands);
                            ShelfItemBtn btn = GameUtil.AddComponent<ShelfItemBtn>(go);
                            btn.InitBtn(useritem,2);
                            UserData.userItemDict.Add(useritem.Id,useritem);
                        }
                    }

                    

                    // This must come after the bag update above, which reads data.Amount.
                    // Subtracting the value from itself leaves 0, so the shelf removal below runs
                    // on each successful sale.
                    data.Amount -= data.Amount;
                    if(data.Amount==0)
                    {
                        List<UserItem> ts = new List<UserItem>();
                        // The filter compares the goods Id, not the entry Id, so every shelf entry
                        // of the same goods is removed from the array.
                        foreach (var item in panel.data.UserItems)
                        {
                            if(item.Item.Id==data.Item.Id)
                            {
                                continue;
                            }
                            ts.Add(item);
                        }
                        panel.data.UserItems = ts.ToArray();
                    }
                    panel.InitRefresh();
                }
            }
        }
    }
}
