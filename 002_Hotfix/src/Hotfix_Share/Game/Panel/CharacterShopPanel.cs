/*
 * Shows a character shop for the current store. On wake it finds its child widgets, wires the tab,
 * back and refresh buttons, and requests the shop listing for type 0. GetShopItem is the only path
 * that fills the Panel1 scroll content: it creates one CharacterShopItemBtn per returned character
 * and records each in charactershopitems. RefreshItem destroys those buttons and empties the list
 * before fetching again, so a reload replaces the listing instead of adding to it. The refresh
 * button asks the server to reroll the shop and reloads type 0 only on a success code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


    public class CharacterShopPanel : MonoBehaviour
    {
        /// <summary>
        /// Buttons shown in the Panel1 listing; RefreshItem destroys and clears them before each
        /// reload.
        /// </summary>
        public List<CharacterShopItemBtn> charactershopitems;
        public List<CharacterItemBtn> characteritems;

        public MainPanel mainpanel;
        public Button marketbtn, characterbtn, backbtn;
        public Text timertext;
        public Button refreshcharactershopbtn;

        public GameObject Panel1, Panel2;
        public GameObject ItemContent,Item1Content;
        void Awake()
        {
            InitPanel();
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void InitPanel()
        {
            charactershopitems = new List<CharacterShopItemBtn>();
            characteritems = new List<CharacterItemBtn>();

            // Found through the panel manager's MainPanel container, so the main panel must
            // already be registered when this panel wakes.
            mainpanel = Hotfix.GameUtil.GetComponent<MainPanel>(Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container);
            marketbtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "MarketBtn");
            characterbtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "CharacterBtn");
            backbtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
            timertext = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "Panel1", "Timer");
            refreshcharactershopbtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "Panel1", "RefreshCharacterShopBtn");
            Panel1 = Hotfix.GameUtil.GetChildGameObject(gameObject, "Panel1");
            Panel2 = Hotfix.GameUtil.GetChildGameObject(gameObject, "Panel2");
            ItemContent = Hotfix.GameUtil.GetChildGameObject(gameObject, "Panel1", "ScrollView", "Viewport", "Content");
            Item1Content = Hotfix.GameUtil.GetChildGameObject(gameObject, "Panel2", "ScrollView", "Viewport", "Content");
            // Panel1 starts as the visible tab. The two tab handlers switch which panel is active
            // and swap the two buttons' background sprites to mark the selected one.
            Panel2.SetActive(false);
            marketbtn.onClick.AddListener(OnShowPanel1);
            characterbtn.onClick.AddListener(OnShowPanel2);
            backbtn.onClick.AddListener(OnHidePanel);
            refreshcharactershopbtn.onClick.AddListener(OnRefreshCharacterShop);
            InitRefresh();
            // The first load always uses character type 0.
            StartCoroutine(GetShopItem(0));
        }

        public void InitRefresh()
        {
        }

        public void RefreshItem(int type)
        {
            // Destroying the GameObjects alone would leave dead references in the list, so the
            // list is cleared afterwards.
            foreach (var item in charactershopitems)
            {
                Destroy(item.gameObject);
            }
            charactershopitems.Clear();
            StartCoroutine(GetShopItem(type));
        }

        public void OnRefreshCharacterShop()
        {
            StartCoroutine(RefreshCharacterShop());
        }

        public void OnShowPanel1()
        {
            Panel1.SetActive(true);
            Panel2.SetActive(false);
            Hotfix.GameUtil.SetBackground("选中@2x", marketbtn.image, AssetType.UI面板);
            Hotfix.GameUtil.SetBackground("未选中@2x", characterbtn.image, AssetType.UI面板);
        }

        public void OnShowPanel2()
        {
            Panel1.SetActive(false);
            Panel2.SetActive(true);
            Hotfix.GameUtil.SetBackground("未选中@2x", marketbtn.image, AssetType.UI面板);
            Hotfix.GameUtil.SetBackground("选中@2x", characterbtn.image, AssetType.UI面板);
        }

        public IEnumerator GetShopItem(int type)
        {
            // The store id is read from UserData.store, so a store must be loaded before this
            // runs. EscapeUriString percent-encodes characters such as spaces but leaves ? and &
            // alone, so the query keeps its structure.
            string url = Util.game + "/characterShop?characterType=" + type + "&storeId=" + UserData.store.Id;
            url = Uri.EscapeUriString(url);
            using UnityWebRequest webrequest = UnityWebRequest.Get(url);

            yield return webrequest.SendWebRequest();
            // A transport or HTTP error is only logged; the listing stays as it was, which is
            // empty after RefreshItem.
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {

                Debug.Log(webrequest.error);
                yield break;
            }
            // Responses are wrapped: code gives the outcome and info holds the payload. The
            // payload is turned back into text with ToString and parsed as ShopResult, and
            // ShopItems is parsed the same way as a Character array. A non-success code ends the
            // coroutine without any message.
            JsonResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {

                ShopResult shopresult = Newtonsoft.Json.JsonConvert.DeserializeObject<ShopResult>(result.info.ToString());
                if (shopresult.ShopItems == null)
                {

                    yield break;
                }
                Character[] characters = Newtonsoft.Json.JsonConvert.DeserializeObject<Character[]>(shopresult.ShopItems.ToString());
                foreach (var item in characters)
                {
                    // Each entry is loaded from the CharacterShopItemBtn prefab as a child of the
                    // Panel1 content, gets its controller added, and is initialized with that
                    // character's data.
                    GameObject btnObject = Model.IO.assetManager.LoadGameObject("CharacterShopItemBtn", true, ItemContent.transform, true, AssetType.AB, AssetType.UI预制体);
                    CharacterShopItemBtn btn = btnObject.AddComponent<CharacterShopItemBtn>();
                    btn.InitBtn(item);
                    charactershopitems.Add(btn);
                }
            }
        }

        public IEnumerator RefreshCharacterShop()
        {
            string url = Util.game + "/refreshCharacterShop?storeId=" + UserData.store.Id;
            url = Uri.EscapeUriString(url);
            using UnityWebRequest webrequest = UnityWebRequest.Get(url);

            yield return webrequest.SendWebRequest();
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {

                Debug.Log(webrequest.error);
                yield break;
            }
            JsonResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                // Records the refresh moment as a local-time string in the current culture's
                // format.
                UserData.store.LastRefreshShopSeedTime = DateTime.Now.ToString();
                // Reloads with type 0, whatever type was showing before.
                RefreshItem(0);
            }
        }

        public void OnHidePanel()
        {
            Hotfix.IO.panelManager.ClearPanel(PanelType.CharacterShopPanel);
        }
    }
