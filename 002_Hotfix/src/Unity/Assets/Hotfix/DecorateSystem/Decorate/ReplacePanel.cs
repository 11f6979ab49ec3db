/*
 * Confirmation popup for switching the store to another shelf level in the decorate system.
 * InitPanel records the slot type and level and shows that level's icon and name. The replace
 * button then sends a useShelf request. On success the stored use-level string is replaced, the
 * caller's buttons for that type and the main store view are refreshed, and the popup closes.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System;
using System.Collections;

namespace Hotfix
{
    public class ReplacePanel : MonoBehaviour
    {
        public DecorateListBtn btn;
        public int type=0;
        public int level=0;
        public Image icon;
        public Text nameText;
        public Button replaceBtn;
        public Button backBtn;

        private void Awake()
        {
            icon = GameUtil.GetChildComponent<Image>(this.gameObject, "BG", "Icon", "Image");
            replaceBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "ReplaceBtn");
            replaceBtn.onClick.AddListener(OnReplaceBtn);
            backBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "Mask");
            backBtn.onClick.AddListener(OnHidePanel);
            nameText = GameUtil.GetChildComponent<Text>(this.gameObject, "BG", "Text");
        }

        private void Update()
        {
        }

        /// <summary>
        /// level is one-based while the shelf list is zero-based, so level 1 reads entry 0 and
        /// level 0 would throw.
        /// </summary>
        public void InitPanel(int type, int level, DecorateListBtn btn)
        {
            this.type = type;
            this.level = level;
            this.btn = btn;
            GameUtil.SetBackground((UserData.shelfDict[UserData.store.BigType][type][level - 1].Img).ToString(), icon, AssetType.DecorateSprite);
            nameText.text = UserData.shelfDict[UserData.store.BigType][type][level - 1].Name;
        }

        public void OnReplaceBtn()
        {
            StartCoroutine(UseShelf());
        }

        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.ReplacePanel);
        }

        public IEnumerator UseShelf()
        {
            string url = Uri.EscapeUriString(Model.Util.game + "/useShelf?storeId=" + UserData.store.Id + "&index=" + type + "&level=" + level);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            // On a transport or HTTP error only the error is logged and the popup stays open; the
            // close at the end runs only once a reply was parsed, success or not.
            if(webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if(result.code==(int)StatusType.success)
                {
                    // info replaces the whole use-level string, which SellingPanel later splits on
                    // commas and indexes by type.
                    UserData.store.UseLevel =result.info.ToString();
                    // btn must be the list passed to InitPanel, and its dictionary must hold an
                    // entry for this type.
                    foreach (DecorateItemBtn item in btn.decorateItemBtnDict[type])
                    {
                        item.InitRefresh();
                    }
                    // The MainPanel reached through OpenPanel's result redraws the store with the
                    // new level.
                    IO.panelManager.OpenPanel(PanelType.MainPanel).container.GetComponent<MainPanel>().InitStoreRefresh();
                    Model.IO.tips2Manager.CreateTips2("使用成功");
                }
                else
                {
                    Model.IO.tips2Manager.CreateTips2("使用失败");
                }
                OnHidePanel();
            }
        }
	}
}
