/*
 * Lets the player pick one of six store categories and open a store on a building slot. The opener
 * calls InitPanel(buildingId, layer, slot), the toggles set bigType, and the create button sends
 * these values to the server. On success the store model at that slot is replaced with a freshly
 * fetched one at the same position and its shelf containers are built. The main panel's HUD and
 * background coroutines are then started and the tutorial begins. Camera dragging is off while the
 * panel is open, and OnHidePanel turns it back on on both the success and the failure path.
 */
using System;
using System.Collections;
using Model;
using GameUtil = Hotfix.GameUtil;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;



    public class CreateStorePanel : MonoBehaviour
    {

        public Button backBtn, createBtn;
        public Toggle toggle1, toggle2, toggle3, toggle4, toggle5, toggle6;
        /// <summary>
        /// Store category sent as bigType. Each toggle writes its own number, 1 to 6, when it turns
        /// on; turning a toggle off leaves the value unchanged.
        /// </summary>
        public int bigType;

        public int buildingId, layer, slot;
        void Awake()
        {
            backBtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
            createBtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "CreateBtn");
            toggle1 = Hotfix.GameUtil.GetChildComponent<Toggle>(gameObject, "Toggle", "Toggle1");
            toggle2 = Hotfix.GameUtil.GetChildComponent<Toggle>(gameObject, "Toggle", "Toggle2");
            toggle3 = Hotfix.GameUtil.GetChildComponent<Toggle>(gameObject, "Toggle", "Toggle3");
            toggle4 = Hotfix.GameUtil.GetChildComponent<Toggle>(gameObject, "Toggle", "Toggle4");
            toggle5 = Hotfix.GameUtil.GetChildComponent<Toggle>(gameObject, "Toggle", "Toggle5");
            toggle6 = Hotfix.GameUtil.GetChildComponent<Toggle>(gameObject, "Toggle", "Toggle6");

            toggle1.onValueChanged.AddListener(SelectMainType1);
            toggle2.onValueChanged.AddListener(SelectMainType2);
            toggle3.onValueChanged.AddListener(SelectMainType3);
            toggle4.onValueChanged.AddListener(SelectMainType4);
            toggle5.onValueChanged.AddListener(SelectMainType5);
            toggle6.onValueChanged.AddListener(SelectMainType6);
            createBtn.onClick.AddListener(OnCreateBtn);
            backBtn.onClick.AddListener(OnHidePanel);
            // Paired with OnHidePanel, which sets isMove back to true.
            GameUtil.GetComponent<CameraMove>(Camera.main.gameObject).isMove = false;
        }

        // Use this for initialization
        void Start()
        {

            // Start runs after Awake and before the first frame, so the category is 1 until a
            // toggle turns on.
            bigType = 1;
        }

        public void InitPanel()
        {

        }

        /// <summary>
        /// Must be called before the create button is used; otherwise the request carries zeros for
        /// building, layer and slot.
        /// </summary>
        public void InitPanel(int buildingId, int layer, int slot)
        {
            this.buildingId = buildingId;
            this.layer = layer;
            this.slot = slot;
        }

        public void SelectMainType1(bool isSelect)
        {
            if (isSelect == true)
            {
                bigType = 1;
            }
        }

        public void SelectMainType2(bool isSelect)
        {
            if (isSelect == true)
            {
                bigType = 2;
            }
        }

        public void SelectMainType3(bool isSelect)
        {
            if (isSelect == true)
            {
                bigType = 3;
            }
        }

        public void SelectMainType4(bool isSelect)
        {
            if (isSelect == true)
            {
                bigType = 4;
            }
        }

        public void SelectMainType5(bool isSelect)
        {
            if (isSelect == true)
            {
                bigType = 5;
            }
        }

        public void SelectMainType6(bool isSelect)
        {
            if (isSelect == true)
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
            string url = Util.game + "/createStore?name=" + name + "&buildingId=" + buildingId + "&layer=" + layer + "&slot=" + slot + "&bigType=" + bigType;
            url = Uri.EscapeUriString(url);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);

            yield return webrequest.SendWebRequest();
            // A transport or HTTP error is only logged; the panel stays open and nothing else
            // changes.
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {

                Debug.Log(webrequest.error);
                yield break;
            }
            JsonResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                MainPanel panel = Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>();
                panel.Down.gameObject.SetActive(true);

                panel.actionSlider.gameObject.SetActive(true);
                panel.leafletsTimerImageBg.transform.parent.gameObject.SetActive(true);
                panel.report.gameObject.SetActive(true);

                // The old model's position is read before DestroyStore so that the replacement can
                // be placed at the same spot.
                StoreModel oldModel = Hotfix.IO.storeManager.GetStore(slot);
                Vector3 pos = oldModel.transform.position;
                Hotfix.IO.storeManager.DestroyStore(slot);
                // info carries the new store id, and int.Parse throws if it is not an integer
                // string. The coroutine waits for this fetch because the new model is created from
                // UserData.store right after.
                yield return StartCoroutine(Util.GetStoreById<CreateStorePanel>(this, int.Parse(result.info.ToString())));
                StoreModel model = Hotfix.IO.storeManager.CreateStore(UserData.store, pos);
                Hotfix.IO.storeManager.curmodel = model;
                // Each container from UserData.containers is placed at the shelf transform whose
                // index is its Position, so Position must be a valid index into model.Shelf.
                foreach (var c in UserData.containers.Values) Hotfix.IO.shelfcontainerManager.CreateShelfContainer(c, model.Shelf[c.Position].transform.position);
                if (model.data.Containers != null)
                {
                    // Nested JSON fields arrive as untyped objects, so each level is turned back
                    // into text and parsed into its real type. The order is containers, then each
                    // container's user items and their Item, then its user character and its
                    // Character. The typed results are written back into model.data.Containers.
                    Container[] containers = JsonConvert.DeserializeObject<Container[]>(model.data.Containers.ToString());
                    foreach (var c in containers)
                    {
                        if (c.UserItems != null)
                        {
                            UserItem[] useritems = JsonConvert.DeserializeObject<UserItem[]>(c.UserItems.ToString());
                            c.UserItems = useritems;
                            if (useritems.Length != 0)
                            {
                                foreach (var item in useritems)
                                {
                                    item.Item = JsonConvert.DeserializeObject<Item>(item.Item.ToString());
                                }
                            }
                        }
                        if (c.UserCharacter != null)
                        {
                            UserCharacter uc = Newtonsoft.Json.JsonConvert.DeserializeObject<UserCharacter>(c.UserCharacter.ToString());
                            uc.Character = Newtonsoft.Json.JsonConvert.DeserializeObject<Character>(uc.Character.ToString());
                            c.UserCharacter = uc;
                        }
                    }
                    model.data.Containers = containers;
                }
                // Gold is lowered locally by 2000 once the server has accepted the creation.
                UserData.user.Gold -= 2000;
                panel.InitRefresh();
                // isInit guards a one-time start: any running report coroutines are stopped before
                // new ones start, so creating stores again never leaves two copies of each
                // running. Both branches run the A* setup with the same arguments.
                if (panel.isInit==false)
                {
                    Hotfix.IO.astarManager.InitManager(0.25f, LayerMask.GetMask("Wall"), true, true, panel.map, 1f);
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
                    Hotfix.IO.astarManager.InitManager(0.25f, LayerMask.GetMask("Wall"), true, true, panel.map, 1f);
                }


                // Hiding the panel first turns camera dragging back on before the tip and the
                // guide appear.
                OnHidePanel();
                IO.tips2Manager.CreateTips2("开店成功！顾客马上就来啦~");
                // guideId is set to 1 before StartGuide is called on the main panel.
                UserData.guideId = 1;
                Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().StartGuide();
                Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().StartHeart();
            }
            else
            {
                // A non-success code also closes the panel and shows the server's info text in a
                // tips window.
                OnHidePanel();
                IO.tipswindowManager.CreateTipsWindow("提示", result.info.ToString(), "确认", "取消");
            }
        }

        void OnHidePanel()
        {
            GameUtil.GetComponent<CameraMove>(Camera.main.gameObject).isMove = true;
            Hotfix.IO.panelManager.ClearPanel(PanelType.CreateStorePanel);
        }
    }
