/*
 * One tile in the shelf-upgrade list, standing for a single level of one shelf type. The store
 * keeps UnlockLevel and UseLevel as comma-separated strings with one entry per type, and each
 * decision here compares the entry at index type with this tile's level. InitRefresh shows one of
 * three overlays: in use, unlocked or locked. A click does nothing for the level in use, switches
 * to an unlocked level through the server, or opens the unlock panel for a locked one. After a
 * successful switch, every tile of the same type in the owning DecorateListBtn refreshes.
 */
using Hotfix;
using Model;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

using Converters = Newtonsoft.Json.Converters;
using GameUtil = Hotfix.GameUtil;
using IO = Model.IO;
    public class DecorateItemBtn: MonoBehaviour
    {
        public int type;
        public int level;
        /// <summary>
        /// Owning list, used to reach the sibling tiles of this type after a successful switch.
        /// </summary>
        public DecorateListBtn btn;
        public Image icon, icon1;
        public Text nameText;

        public Image panel2Image;
        public Button unLockBtn;

        public GameObject panel1, panel2, panel3;
        void Awake()
        {
            InitBtn();
        }

        // Use this for initialization
        void Start()
        {
        }

        public void InitBtn()
        {


            icon = GameUtil.GetComponent<Image>(gameObject);
            icon1 = GameUtil.GetChildComponent<Image>(gameObject, "Icon");
            nameText = GameUtil.GetChildComponent<Text>(gameObject, "Text");
            panel1 = GameUtil.GetChildGameObject(gameObject, "panel1");
            panel2 = GameUtil.GetChildGameObject(gameObject, "panel2");
            panel3 = GameUtil.GetChildGameObject(gameObject, "panel3");
            panel1.SetActive(false);
            panel2.SetActive(false);
            panel3.SetActive(false);
            panel2Image = GameUtil.GetChildComponent<Image>(gameObject, "panel2", "Image");
            // The tile's own Button takes every click, and OnUnlock decides what the click means.
            unLockBtn = GameUtil.GetComponent<Button>(gameObject);

            unLockBtn.onClick.AddListener(OnUnlock);

        }

        public void InitBtn(int type, int level, DecorateListBtn btn)
        {
            this.type = type;
            this.level = level;
            this.btn = btn;
            // level is 1-based, so level - 1 is used to index the shelf list for the store's
            // category and this type.
            nameText.text = UserData.shelfDict[UserData.store.BigType][type][level - 1].Name;
            GameUtil.SetBackground(UserData.shelfDict[UserData.store.BigType][type][level - 1].BigType + "/" +
                UserData.shelfDict[UserData.store.BigType][type][level - 1].Img.ToString(), icon1, AssetType.B_商店详情);
            InitRefresh();
        }

        public void InitRefresh()
        {
            // Both level strings need at least type + 1 entries, or indexing throws. Example: with
            // UnlockLevel "3,1", type 0 and level 2, the check is 3 >= 2, so the tile counts as
            // unlocked.
            var unLockLevel = UserData.store.UnlockLevel.Split(',');
            if (int.Parse(unLockLevel[type]) >= level)
            {
                GetComponent<Image>().color = Color.white;
                panel1.SetActive(false);
                panel2.SetActive(false);
                panel3.SetActive(true);
                GameUtil.SetBackground("蓝底图", icon, AssetType.UI面板, AssetType.AB);
            }
            else
            {
                // Locked tiles are tinted grey at 150 of 255 per channel.
                GetComponent<Image>().color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
                panel1.SetActive(false);
                panel2.SetActive(true);
                panel3.SetActive(false);
            }


            var useLevel = UserData.store.UseLevel.Split(',');
            // This check comes after the unlock test so that the in-use state overrides it,
            // showing panel1 and the framed background.
            if (int.Parse(useLevel[type]) == level)
            {
                GetComponent<Image>().color = Color.white;
                panel1.SetActive(true);
                panel2.SetActive(false);
                panel3.SetActive(false);
                GameUtil.SetBackground("蓝底图带框", icon, AssetType.UI面板, AssetType.AB);
            }
        }


        void Update()
        {
        }

        public void OnUnlock()
        {
            var useLevel = UserData.store.UseLevel.Split(',');
            if (int.Parse(useLevel[type]) == level)
            {
                return;
            }
            var unLockLevel = UserData.store.UnlockLevel.Split(',');
            if (int.Parse(unLockLevel[type]) >= level)
            {
                OnReplaceBtn();
                return;
            }
            var unLock = Hotfix.IO.panelManager.OpenPanel(PanelType.UnLockPanel).container.GetComponent<UnLockPanel>();
            unLock.InitPanel(type, level,this);
        }

        public void OnReplaceBtn()
        {
            var unLockLevel = UserData.store.UnlockLevel.Split(',');
            // Switching to a level lower than the one in use is refused with a tip. An equal level
            // never gets here, because OnUnlock returns first.
            if (int.Parse(UserData.store.UseLevel.Split(',')[type]) > level)
            {
                IO.tips2Manager.CreateTips2("已使用更高级架子，无法使用低级架子。");
                return;
            }
            StartCoroutine(UseShelf());
        }
        public IEnumerator UseShelf()
        {
            string url = Model.Util.game + "/useShelf?storeId=" + UserData.store.Id + "&index=" + type + "&level=" + level;
            url = System.Uri.EscapeUriString(url);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);

            yield return webrequest.SendWebRequest();
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {

                Debug.Log(webrequest.error);
                yield break;
            }
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                // The server replies with the whole new UseLevel string, which replaces the local
                // one before the sibling tiles read it again.
                UserData.store.UseLevel = result.info.ToString();
                foreach (var item in btn.decorateItemBtnDict[type])
                {
                    item.InitRefresh();
                }
                // OpenPanel is used to get the MainPanel, whose store view is then refreshed.
                Hotfix.IO.panelManager.OpenPanel(PanelType.MainPanel).container.GetComponent<MainPanel>().InitStoreRefresh();
                IO.tips2Manager.CreateTips2("使用成功");
            }
            else
            {
                // Any non-success code gives the same generic tip, without the server's message.
                IO.tips2Manager.CreateTips2("使用失败");
            }
        }
    }
