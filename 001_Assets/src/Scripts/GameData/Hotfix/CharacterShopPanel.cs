/*
 * Runs the character shop panel: a market tab listing characters for sale and a second tab,
 * switched by two buttons that also swap their selected and unselected sprites. Awake finds the UI
 * parts, hooks the buttons and starts GetShopItem(0), which asks the server for the store's shop
 * and spawns one CharacterShopItemBtn under the market content per character returned. The refresh
 * button calls refreshCharacterShop on the server and, on success, records the local time and
 * rebuilds the list through RefreshItem, which destroys the old buttons first. The back button
 * closes the panel through the panel manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Model;
using Newtonsoft.Json;

namespace Hotfix
{
    public class CharacterShopPanel : MonoBehaviour
    {
        /// <summary>
        /// Holds the buttons spawned by GetShopItem so RefreshItem can destroy them.
        /// </summary>
        public List<CharacterShopItemBtn> charactershopitems;
        public List<CharacterItemBtn> characteritems;
        public MainPanel mainpanel;
        public Button marketbtn;
        public Button characterbtn;
        public Button backbtn;
        public Text timertext;
        public Button refreshcharactershopbtn;
        public GameObject Panel1;
        public GameObject Panel2;
        public GameObject ItemContent;
        public GameObject Item1Content;

        private void Awake()
        {
            InitPanel();
        }
        private void Start()
        {

        }

        private void Update()
        {

        }

        public void InitPanel()
        {
            charactershopitems = new List<CharacterShopItemBtn>();
            characteritems = new List<CharacterItemBtn>();
            // Reads the MainPanel container from the panel manager, so MainPanel must already be
            // registered when this panel wakes.
            mainpanel = GameUtil.GetComponent<MainPanel>(IO.panelManager.GetPanelInfo(PanelType.MainPanel).container);
            marketbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "MarketBtn");
            characterbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "CharacterBtn");
            backbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "BackBtn");
            timertext = GameUtil.GetChildComponent<Text>(this.gameObject, "Panel1", "Timer");
            refreshcharactershopbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "Panel1", "RefreshCharacterShopBtn");
            Panel1 = GameUtil.GetChildGameObject(this.gameObject, "Panel1");
            Panel2 = GameUtil.GetChildGameObject(this.gameObject, "Panel2");
            ItemContent = GameUtil.GetChildGameObject(this.gameObject, "Panel1", "ScrollView", "Viewport", "Content");
            Item1Content = GameUtil.GetChildGameObject(this.gameObject, "Panel2", "ScrollView", "Viewport", "Content");
            // Hides the second tab so the market tab is the one that opens.
            Panel2.SetActive(false);

            marketbtn.onClick.AddListener(OnShowPanel1);
            characterbtn.onClick.AddListener(OnShowPanel2);
            backbtn.onClick.AddListener(OnHidePanel);
            refreshcharactershopbtn.onClick.AddListener(OnRefreshCharacterShop);

            InitRefresh();
            // Loads character type 0 on open.
            StartCoroutine(GetShopItem(0));
        }

        public void InitRefresh()
        {

        }

        /// <summary>
        /// Destroys every spawned button and clears the list before fetching again, so a reload
        /// replaces the items instead of appending to them.
        /// </summary>
        public void RefreshItem(int type)
        {
            foreach (CharacterShopItemBtn item in charactershopitems)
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
            GameUtil.SetBackground("选中@2x", marketbtn.image, AssetType.Sprite);
            GameUtil.SetBackground("未选中@2x", characterbtn.image, AssetType.Sprite);
        }

        public void OnShowPanel2()
        {
            Panel1.SetActive(false);
            Panel2.SetActive(true);
            GameUtil.SetBackground("未选中@2x", marketbtn.image, AssetType.Sprite);
            GameUtil.SetBackground("选中@2x", characterbtn.image, AssetType.Sprite);
        }

        /// <summary>
        /// Decodes in three steps: the reply into JsonResult, its info into ShopResult, and
        /// ShopItems into a Character array, with one button per element.
        /// </summary>
        public IEnumerator GetShopItem(int type)
        {
            string url = System.Uri.EscapeUriString(Util.game + "/characterShop?characterType=" + type + "&storeId=" + UserData.store.Id);
            using UnityEngine.Networking.UnityWebRequest webrequest = UnityEngine.Networking.UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            // Errors are only logged and leave the list as it was.
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult jsonResult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (jsonResult.code == (int)StatusType.success)
                {
                    ShopResult shopResult = JsonConvert.DeserializeObject<ShopResult>(jsonResult.info.ToString());
                    // A null ShopItems ends the coroutine without spawning buttons.
                    if (shopResult.ShopItems == null)
                    {
                        yield break;
                    }
                    foreach (Character character in JsonConvert.DeserializeObject<Character[]>(shopResult.ShopItems.ToString()))
                    {
                        // Loads the prefab under ItemContent and adds the button script to it;
                        // InitBtn then receives the character.
                        CharacterShopItemBtn itemBtn = IO.assetManager.LoadGameObject("CharacterShopItemBtn", true, ItemContent.transform, true, AssetType.Prefab, AssetType.Asset).AddComponent<CharacterShopItemBtn>();
                        itemBtn.InitBtn(character);
                        charactershopitems.Add(itemBtn);
                    }
                }
            }
        }

        public IEnumerator RefreshCharacterShop()
        {
            string url = System.Uri.EscapeUriString(Util.game + "/refreshCharacterShop?storeId=" + UserData.store.Id);
            UnityEngine.Networking.UnityWebRequest webrequest = UnityEngine.Networking.UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else if (JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text).code == (int)StatusType.success)
            {
                // Saves the current local time, as a string, in the store data.
                UserData.store.LastRefreshShopSeedTime = DateTime.Now.ToString();
                // Reloads type 0, whatever type was shown before.
                RefreshItem(0);
            }
        }

        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.CharacterShopPanel);
        }
    }
}
