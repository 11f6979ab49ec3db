/*
 * Lists every trade table entry the server reports. Awake finds the scroll content, binds the back
 * button and starts a GET to /tradeTableList. Each returned entry becomes a TradeTableListBtn row
 * under that content.
 */
using System;
using System.Collections;
using Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Util = Model.Util;

namespace Hotfix
{
    public class TradeTableListPanel : MonoBehaviour
    {
        public GameObject content;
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
            // Path Scroll View/Viewport/Content must exist; the coroutine parents new rows to it.
            content = gameObject.GetChildGameObject("Scroll View", "Viewport", "Content");
            Button backbtn = gameObject.GetChildComponent<Button>("BackBtn");
            backbtn.onClick.AddListener(OnHidePanel);

            // Started from Awake, so the request goes out once when the panel object is created.
            StartCoroutine(TradeTableList());
        }

        public IEnumerator TradeTableList()
        {
            string url = Util.game + "/tradeTableList";
            url = Uri.EscapeUriString(url);
            using UnityWebRequest webrequest = UnityWebRequest.Get(url);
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
                    // info carries the array as JSON; each entry's UserItem and then its Item have
                    // to be parsed again from their string form and assigned back before the row
                    // can read Item.Name.
                    TradeTableUserItem[] tradeTableUserItems =
                        JsonConvert.DeserializeObject<TradeTableUserItem[]>(result.info.ToString());
                    foreach (var item in tradeTableUserItems)
                    {
                        item.UserItem =
                            JsonConvert.DeserializeObject<UserItem>(item.UserItem.ToString());
                        item.UserItem.Item =
                            JsonConvert.DeserializeObject<Item>(item.UserItem.Item.ToString());
                        //生成摆摊小图标
                        GameObject go = Model.IO.assetManager.LoadGameObject(
                            "TradeTableListBtn", false, content.transform,
                            true, AssetType.Prefab, AssetType.ResObj);
                        // InitBtn(item) sets the label from StoreId and UserItem.Item.Name, so the
                        // nested parsing above must come first.
                        TradeTableListBtn btn = GameUtil.AddComponent<TradeTableListBtn>(go);
                        btn.InitBtn(item);
                    }
                }
            }
        }

        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.TradeTableListPanel);
        }
    }
}
