/*
 * Popup for putting a backpack item of a given type and level into use in the store. InitPanel
 * reads the item definition from UserData.itemDict and shows its name, level, experience and icon.
 * The use button first checks that the matching shelf slot is both unlocked and in use, then sends
 * a useItem request. On success the returned string replaces UserData.store.UseItemLevel, and
 * every BackpackItemBtn of that type on the calling list is refreshed.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Networking;
using System.Collections;
using System;

namespace Hotfix
{
    public class SellingPanel : MonoBehaviour
    {
        public BackpackListBtn btn;
        public int type;
        public int level;
        public Text nameText;
        public Text infoText;
        public Image icon;
        public Button useBtn;
        public Button backBtn;

        private void Awake()
        {
            useBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "UseBtn");
            useBtn.onClick.AddListener(OnUseBtn);
            backBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "Mask");
            backBtn.onClick.AddListener(OnHidePanel);
            nameText = GameUtil.GetChildComponent<Text>(this.gameObject, "BG", "Text");
            infoText = GameUtil.GetChildComponent<Text>(this.gameObject, "BG", "Info");
            icon = GameUtil.GetChildComponent<Image>(this.gameObject, "BG", "Image", "Image");
        }
        private void Update()
        {
        }

        /// <summary>
        /// level is one-based, so level 1 reads entry 0 of the list for this type. The icon path
        /// joins BigType and Img with a slash, so BigType 3 and Img 12 give "3/12".
        /// </summary>
        public void InitPanel(int type, int level, BackpackListBtn btn)
        {
            this.type = type;
            this.level = level;
            this.btn = btn;
            nameText.text = UserData.itemDict[UserData.store.BigType][type][level-1].Name;
            infoText.text = "等级 : " + UserData.itemDict[UserData.store.BigType][type][level - 1].Level + "\n" + "经验增加 : " + UserData.itemDict[UserData.store.BigType][type][level - 1].EXP;
            GameUtil.SetBackground((UserData.itemDict[UserData.store.BigType][type][level-1].BigType) + "/" +  UserData.itemDict[UserData.store.BigType][type][level-1].Img, icon, AssetType.ShopItemIcon);
        }


        public void OnUseBtn()
        {
            // Both strings hold comma-separated values per type. With UnlockLevel "2,0,1",
            // UseLevel "1,0,0" and type 0, both entries are above zero and the request starts;
            // with type 2, uses reads 0 and the tip shows instead. A non-numeric entry makes
            // int.Parse throw, and a type past the end of either array throws
            // IndexOutOfRangeException.
            string[] unlocks=UserData.store.UnlockLevel.Split(',');
            string[] uses = UserData.store.UseLevel.Split(',');
            if (int.Parse(unlocks[type]) > 0 && int.Parse(uses[type]) > 0)
            {
                StartCoroutine(UseItem());
            }
            else
            {
                Model.IO.tips2Manager.CreateTips2("请先使用货架");
                OnHidePanel();
            }
        }

        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.SellingPanel);
        }

        public IEnumerator UseItem()
        {
            string url = Uri.EscapeUriString(Model.Util.game + "/useItem?storeId=" + UserData.store.Id + "&index=" + type + "&level=" + level);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            // Transport and HTTP errors are only logged and leave the popup open; any parsed
            // reply, success or failure, closes it.
            if(webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if(result.code==(int)StatusType.success)
                {
                    UserData.store.UseItemLevel = result.info.ToString();
                    foreach (BackpackItemBtn item in btn.backpackItemBtnDict[type])
                    {
                        item.InitRefresh();
                    }
                    Model.IO.tips2Manager.CreateTips2("上架成功");
                }
                else
                {
                    Model.IO.tips2Manager.CreateTips2("失败");
                }
                OnHidePanel();
            }
        }
    }
}
