/*
 * Shows which shop category the server reports as slow-selling for the current store. Awake runs
 * InitPanel, which looks up the child objects, hooks the back button to close the panel through
 * panelManager, and starts the DeadStock request. When that request succeeds, the returned number
 * is turned into a category label in infotext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Model;
using Hotfix;
using IO = Hotfix.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Newtonsoft.Json;

namespace Unity.Hotfix
{
    /// <summary>
    /// 滞销商品屏幕脚本
    /// </summary>
    public class SlowGoodsPanel : MonoBehaviour
    {
        /// <summary>
        /// 回退
        /// </summary>
        public Button backbtn;
        /// <summary>
        /// 标题文本
        /// </summary>
        public Text titletext;
        /// <summary>
        /// 信息文本
        /// </summary>
        public Text infotext;
        /// <summary>
        /// 物品父层
        /// </summary>
        public GameObject Content;

        private void Awake()
        {
            InitPanel();
        }
        /// <summary>
        /// 初始化面板
        /// </summary>
        public void InitPanel()
        {
            backbtn = gameObject.GetChildComponent<Button>("BG", "BackBtn");
            titletext = gameObject.GetChildComponent<Text>("BG", "Title");
            infotext = gameObject.GetChildComponent<Text>("Info");
            Content = gameObject.GetChildGameObject("ScrollView", "Viewport", "Content");
            backbtn.onClick.AddListener(OnHidePanel);
            // The request starts as soon as the panel is created. If this GameObject is disabled
            // or destroyed first, Unity stops the coroutine and infotext is never written.
            StartCoroutine(DeadStock());
        }
        /// <summary>
        /// 滞销物品
        /// </summary>
        public IEnumerator DeadStock()
        {
            string url = Util.game + "/deadStock?storeId=" + UserData.store.Id;
            url = Uri.EscapeUriString(url);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            // Failures are only logged, so infotext keeps whatever text the prefab holds.
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (result.code == (int)StatusType.success)
                {
                    // result.info is expected to hold a number from 1 to 6; for example, 2 shows
                    // "滞销类型" and "儿童" on two lines. Other numbers leave the text unchanged, and a
                    // non-numeric value makes int.Parse throw FormatException.
                    switch (int.Parse(result.info.ToString()))
                    {
                        case 1:
                            infotext.text = "滞销类型\n体育";
                            break;
                        case 2:
                            infotext.text = "滞销类型\n儿童";
                            break;
                        case 3:
                            infotext.text = "滞销类型\n家居";
                            break;
                        case 4:
                            infotext.text = "滞销类型\n服装";
                            break;
                        case 5:
                            infotext.text = "滞销类型\n电子";
                            break;
                        case 6:
                            infotext.text = "滞销类型\n箱包";
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// 隐藏本界面
        /// </summary>
        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.SlowGoodsPanel);
        }
    }
}
