/*
 * Shows one shelf level of one shelf type as a clickable tile and lets the player unlock it or put
 * it in use. Awake finds the child parts and hooks the click, then InitBtn(type, level, btn) fills
 * the name and icon from UserData.shelfDict. InitRefresh picks which of three panels to show from
 * the comma-separated UnlockLevel and UseLevel strings of UserData.store. A click does nothing,
 * opens the unlock panel or sends a useShelf request, and a successful request refreshes every
 * tile of the same type through the owning list's dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Model;
using Newtonsoft.Json;
using System;
namespace Hotfix
{


    public class DecorateItemBtn : global::DecorateItemBtn
    {

        /// <summary>
        /// Index into the comma-separated UnlockLevel and UseLevel lists, and the second key into
        /// shelfDict.
        /// </summary>
        public int type;
        /// <summary>
        /// 1-based: shelfDict entries are read at level - 1, and DecorateListBtn passes i + 1.
        /// </summary>
        public int level;
        /// <summary>
        /// Owning list; its decorateItemBtnDict[type] holds this tile and its siblings for the
        /// refresh after a shelf is used.
        /// </summary>
        public DecorateListBtn btn;
        public Image icon;
        public Image icon1;
        public Text nameText;
        public Image panel2Image;
        public Button unLockBtn;
        /// <summary>
        /// panel1 marks the level in use, panel2 a locked level and panel3 an unlocked one; after
        /// InitRefresh exactly one is active.
        /// </summary>
        public GameObject panel1;
        public GameObject panel2;
        public GameObject panel3;





        /// <summary>
        /// Must run before InitBtn(type, level, btn), which writes to nameText and icon1 found
        /// here.
        /// </summary>
        void Awake()
        {
            InitBtn();
        }

        void Start()
        {

        }


        public void InitBtn()
        {
            // icon and unLockBtn both come from the root object, so the whole tile is the click
            // target and its own background is the sprite InitRefresh swaps.
            icon = GameUtil.GetComponent<Image>(this.gameObject);
            icon1 = GameUtil.GetChildComponent<Image>(this.gameObject, "Icon");
            nameText = GameUtil.GetChildComponent<Text>(this.gameObject, "Text");
            panel1 = GameUtil.GetChildGameObject(this.gameObject, "panel1");
            panel2 = GameUtil.GetChildGameObject(this.gameObject, "panel2");
            panel3 = GameUtil.GetChildGameObject(this.gameObject, "panel3");
            // All state panels start hidden until InitRefresh picks one.
            panel1.SetActive(false);
            panel2.SetActive(false);
            panel3.SetActive(false);
            panel2Image = GameUtil.GetChildComponent<Image>(this.gameObject, "panel2", "Image");

            unLockBtn = GameUtil.GetComponent<Button>(this.gameObject);

            unLockBtn.onClick.AddListener(OnUnlock);
        }
        public void InitBtn(int type, int level, DecorateListBtn btn)
        {

            this.type = type;
            this.level = level;
            this.btn = btn;
            // The store's BigType, the type and level - 1 must all exist in shelfDict, or the
            // lookup throws.
            nameText.text = UserData.shelfDict[UserData.store.BigType][type][level - 1].Name;
            GameUtil.SetBackground(UserData.shelfDict[UserData.store.BigType][type][level - 1].BigType + "/" + UserData.shelfDict[UserData.store.BigType][type][level - 1].Img.ToString(), icon1, AssetType.Atlas);

            
            InitRefresh();
        }

        public void InitRefresh()
        {
            // Example: UnlockLevel "3,1" with type 0 gives 3, so levels 1 to 3 count as unlocked
            // and get white colour and panel3.
            if (int.Parse(UserData.store.UnlockLevel.Split(',')[type]) >= level)
            {
                this.GetComponent<Image>().color = Color.white;
                panel1.SetActive(false);
                panel2.SetActive(false);
                panel3.SetActive(true);
                GameUtil.SetBackground("蓝底图", icon, AssetType.Sprite, AssetType.Prefab);
            }
            else
            {
                // 更改为灰色
                this.GetComponent<Image>().color = new Color(150f / 255f, 150f / 255f, 150f/ 255f);
               
                panel1.SetActive(false);
                panel2.SetActive(true);
                panel3.SetActive(false);
            }

            // Checked after the unlock test so the in-use state overrides it: with UseLevel "2,1",
            // the type 0, level 2 tile ends white with panel1 and the framed sprite.
            if (int.Parse(UserData.store.UseLevel.Split(',')[type]) == level)
            {
                this.GetComponent<Image>().color = Color.white;
                panel1.SetActive(true);
                panel2.SetActive(false);
                panel3.SetActive(false);
                GameUtil.SetBackground("蓝底图带框", icon, AssetType.Sprite, AssetType.Prefab);
            }
        }

        private void Update()
        {

        }

        /// <summary>
        /// Three cases in order: the level in use does nothing, an unlocked level goes to
        /// OnReplaceBtn, and a locked one opens UnLockPanel with this tile passed in.
        /// </summary>
        public void OnUnlock()
        {
            if (int.Parse(UserData.store.UseLevel.Split(',')[type]) == level)
            {

                return;
            }
            if (int.Parse(UserData.store.UnlockLevel.Split(',')[type]) >= level)
            {

                OnReplaceBtn();
                return;
            }

            IO.panelManager.OpenPanel(PanelType.UnLockPanel).container.GetComponent<UnLockPanel>().InitPanel(type, level,this);


        }

        public void OnReplaceBtn()
        {

            // Refuses a level below the one in use and shows a tip; an equal level has already
            // been stopped in OnUnlock.
            if (int.Parse(UserData.store.UseLevel.Split(',')[type]) > level)
            {

                IO.tips2Manager.CreateTips2("已使用更高级架子，无法使用低级架子。");
                return;
            }

            StartCoroutine(UseShelf());

        }

        public IEnumerator UseShelf()
        {
            string url = System.Uri.EscapeUriString(Util.game + "/useShelf?storeId=" + UserData.store.Id + "&index=" + type + "&level=" + level);
            using UnityEngine.Networking.UnityWebRequest webrequest = UnityEngine.Networking.UnityWebRequest.Get(url);//把url添加到UnityWebRequest控件
            yield return webrequest.SendWebRequest();//发送url请求
            // Network or HTTP failure is only logged; nothing on screen changes.
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult jsonResult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (jsonResult.code == (int)StatusType.success)
                {
                    // The server's info text replaces the whole UseLevel string read by
                    // InitRefresh and OnUnlock.
                    UserData.store.UseLevel = jsonResult.info.ToString();
                    // Refreshes every tile of this type, so the previously used tile loses panel1
                    // and this one gains it.
                    foreach (var item in btn.decorateItemBtnDict[type])
                    {
                        item.InitRefresh();
                    }

                    var panel = IO.panelManager.OpenPanel(PanelType.MainPanel).container.GetComponent<MainPanel>();
                    panel.InitStoreRefresh();
                    IO.tips2Manager.CreateTips2("使用成功");

                }
                else
                {
                    IO.tips2Manager.CreateTips2("使用失败");
                }
            }
        }
    }


}
