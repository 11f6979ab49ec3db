/*
 * Lets the player pick one of six store categories and open a store in a given building slot.
 * InitPanel(buildingId, layer, slot) supplies the location before the create button is pressed,
 * and the toggles set bigType, which Start resets to 1. On success CreateStore replaces the store
 * model at the slot with one built from the new store data and parses its nested container JSON
 * into typed objects. It then deducts gold, rebuilds pathfinding, starts the report coroutines the
 * first time, closes the panel and starts the guide. The camera is frozen while the panel is open
 * and freed when it closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Model;
using Newtonsoft.Json;

namespace Hotfix
{
    public class CreateStorePanel : MonoBehaviour
    {
        public Button backBtn;
        public Button createBtn;

        public Toggle toggle1;
        public Toggle toggle2;
        public Toggle toggle3;
        public Toggle toggle4;
        public Toggle toggle5;
        public Toggle toggle6;

        /// <summary>
        /// Category sent to the server, 1 to 6, one per toggle.
        /// </summary>
        public int bigType;

        public int buildingId;
        public int layer;
        /// <summary>
        /// The slot also keys the StoreModel that IO.storeManager replaces on success.
        /// </summary>
        public int slot;
        private void Awake()
        {
            backBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "BackBtn");
            createBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "CreateBtn");

            toggle1 = GameUtil.GetChildComponent<Toggle>(this.gameObject, "Toggle", "Toggle1");
            toggle2 = GameUtil.GetChildComponent<Toggle>(this.gameObject, "Toggle", "Toggle2");
            toggle3 = GameUtil.GetChildComponent<Toggle>(this.gameObject, "Toggle", "Toggle3");
            toggle4 = GameUtil.GetChildComponent<Toggle>(this.gameObject, "Toggle", "Toggle4");
            toggle5 = GameUtil.GetChildComponent<Toggle>(this.gameObject, "Toggle", "Toggle5");
            toggle6 = GameUtil.GetChildComponent<Toggle>(this.gameObject, "Toggle", "Toggle6");

            toggle1.onValueChanged.AddListener(SelectMainType1);
            toggle2.onValueChanged.AddListener(SelectMainType2);
            toggle3.onValueChanged.AddListener(SelectMainType3);
            toggle4.onValueChanged.AddListener(SelectMainType4);
            toggle5.onValueChanged.AddListener(SelectMainType5);
            toggle6.onValueChanged.AddListener(SelectMainType6);

            createBtn.onClick.AddListener(OnCreateBtn);
            backBtn.onClick.AddListener(OnHidePanel);
            // Stops camera movement while the panel is open; OnHidePanel turns it back on.
            GameUtil.GetComponent<CameraMove>(Camera.main.gameObject).isMove = false;

        }
        private void Start()
        {
            // Start runs after Awake, so every newly opened panel begins on category 1 until a
            // toggle is switched on.
            bigType = 1;
        }
        public void InitPanel()
        {

        }
        public void InitPanel(int buildingId, int layer, int slot)
        {
            this.buildingId = buildingId;
            this.layer = layer;
            this.slot = slot;
        }

        /// <summary>
        /// Only a toggle turning on changes bigType; the previous toggle's off event is ignored, so
        /// the last toggle switched on wins.
        /// </summary>
        public void SelectMainType1(bool isSelect)
        {
            if (isSelect)
            {
                bigType = 1;
            }
        }
        public void SelectMainType2(bool isSelect)
        {
            if (isSelect)
            {
                bigType = 2;
            }
        }
        public void SelectMainType3(bool isSelect)
        {
            if (isSelect)
            {
                bigType = 3;
            }
        }
        public void SelectMainType4(bool isSelect)
        {
            if (isSelect)
            {
                bigType = 4;
            }
        }
        public void SelectMainType5(bool isSelect)
        {
            if (isSelect)
            {
                bigType = 5;
            }
        }
        public void SelectMainType6(bool isSelect)
        {
            if (isSelect)
            {
                bigType = 6;
            }
        }
        public void OnCreateBtn()
        {
            StartCoroutine(CreateStore());
        }
        public IEnumerator CreateStore()
        {
            // this.name is the name of the panel's GameObject, sent as the store name.
            string url = System.Uri.EscapeUriString(Util.game + "/createStore?name=" + this.name + "&buildingId=" + this.buildingId + "&layer=" + this.layer + "&slot=" + this.slot + "&bigType=" + this.bigType);
            using UnityEngine.Networking.UnityWebRequest webrequest = UnityEngine.Networking.UnityWebRequest.Get(url);//把url添加到UnityWebRequest控件
            yield return webrequest.SendWebRequest();//发送url请求
            // On a network or HTTP error the panel stays open and only a log line is written.
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult jsonResult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (jsonResult.code == (int)StatusType.success)
                {
                    MainPanel panel = IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>();
                    panel.Down.gameObject.SetActive(true);
                    panel.actionSlider.gameObject.SetActive(true);
                    panel.leafletsTimerImageBg.transform.parent.gameObject.SetActive(true);
                    panel.report.gameObject.SetActive(true);
                   

                    // Keeps the old model's position before destroying it, so the new store
                    // appears in the same place.
                    StoreModel storeModel = IO.storeManager.GetStore(this.slot);
                    Vector3 pos = storeModel.transform.position;
                    IO.storeManager.DestroyStore(this.slot);
                    // Waits for Util.GetStoreById with the id parsed from info before the next
                    // line builds the model from UserData.store; info must be an integer string or
                    // int.Parse throws.
                    yield return StartCoroutine(Util.GetStoreById<CreateStorePanel>(this, int.Parse(jsonResult.info.ToString())));
                    StoreModel storeNew = IO.storeManager.CreateStore(UserData.store, pos);
                    IO.storeManager.curmodel = storeNew;

                    // Containers arrives as raw JSON. Each container's UserItems becomes a
                    // UserItem array with every Item decoded, and UserCharacter becomes a
                    // UserCharacter with its Character decoded. The typed array then replaces the
                    // raw value.
                    if (storeNew.data.Containers != null)
                    {
                        Container[] containers = JsonConvert.DeserializeObject<Container[]>(storeNew.data.Containers.ToString());
                        foreach (var item in containers)
                        {
                            if (item.UserItems != null)
                            {
                                item.UserItems = JsonConvert.DeserializeObject<UserItem[]>(item.UserItems.ToString());
                                if (((UserItem[])item.UserItems).Length != 0)
                                {
                                    foreach (UserItem useritem in ((UserItem[])item.UserItems))
                                    {
                                        useritem.Item = JsonConvert.DeserializeObject<Item>(useritem.Item.ToString());

                                    }
                                }


                            }
                            if (item.UserCharacter != null)
                            {
                                UserCharacter userCharacter = JsonConvert.DeserializeObject<UserCharacter>(item.UserCharacter.ToString());
                                userCharacter.Character = JsonConvert.DeserializeObject<Character>(userCharacter.Character.ToString());
                                item.UserCharacter = userCharacter;
                            }
                        }
                        storeNew.data.Containers = containers;
                    }


                    // Takes 2000 gold off the local user data before InitRefresh redraws the main
                    // panel.
                    UserData.user.Gold -= 2000;
                    panel.InitRefresh();


                    // For the first store, starts the report coroutines, stopping any stored ones
                    // first so two copies do not run; isInit then marks this as done. Pathfinding
                    // is rebuilt with the same settings in both branches.
                    if (!panel.isInit)
                    {

                        IO.astarManager.InitManager(0.25f,LayerMask.GetMask("Wall"),true,true,panel.map,1);

                        if (panel.startGenerateReportCoroutine != null)
                        {
                            panel.StopCoroutine(panel.startGenerateReportCoroutine);
                        }
                        if (panel.generateReportCoroutine != null)
                        {
                            panel.StopCoroutine(panel.generateReportCoroutine);
                        }
                        panel.startGenerateReportCoroutine = panel.StartCoroutine(panel.StartGenerateReport());
                        panel.generateReportCoroutine = panel.StartCoroutine(panel.GenerateReport());
                     
                        panel.isInit = true;
                    }
                    else
                    {
                        IO.astarManager.InitManager(0.25f, LayerMask.GetMask("Wall"), true,true,panel.map,1);
                    }


                    // Closing also restores camera movement.
                    OnHidePanel();

                    IO.tips2Manager.CreateTips2("开店成功！顾客马上就来啦~");
                    // Sets guideId to 1, then starts the guide and StartHeart on MainPanel.
                    UserData.guideId = 1;
                    IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().StartGuide();
                    IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().StartHeart();
                }
                else
                {
                    // On a server refusal the panel closes and the server's info text appears in a
                    // tips window.
                    OnHidePanel();
                    IO.tipswindowManager.CreateTipsWindow("提示", jsonResult.info.ToString(), "确认", "取消");
                }
            }
        }
        void OnHidePanel()
        {
            GameUtil.GetComponent<CameraMove>(Camera.main.gameObject).isMove = true;
            IO.panelManager.ClearPanel(PanelType.CreateStorePanel);
        }
    }
}
