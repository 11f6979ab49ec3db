/*
 * Confirms a character choice for the current store. InitPanel fixes type and level and shows the
 * name and salary of UserData.characterDict[type][level - 1]. Buy sends the same /useCharacter
 * request as the pay panel. On success it only stores the returned UseCharacterLevel and refreshes
 * the originating CharacterItemBtn; no gold is checked or deducted here.
 */
using System;
using System.Collections;
using Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Hotfix
{
    public class UPCharacterPanel : MonoBehaviour
    {
        public int type;
        public int level;
        public CharacterItemBtn btn;

        public Text nameText;
        public Text goldText;

        public Button buyBtn;
        public Button backBtn;

        private void Awake()
        {
            buyBtn = gameObject.GetChildComponent<Button>("BG", "BuyBtn");

            buyBtn.onClick.AddListener(OnBuyBtn); 

            backBtn = gameObject.GetChildComponent<Button>("Mask");

            backBtn.onClick.AddListener(OnHidePanel);

            nameText = gameObject.GetChildComponent<Text>("BG", "Text");
            goldText = gameObject.GetChildComponent<Text>("BG", "BuyBtn", "Gold");
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// level is 1-based, so level 1 reads index 0; InitPanel must run before the buy button is
        /// used.
        /// </summary>
        public void InitPanel(int type, int level, CharacterItemBtn btn)
        {
            this.type = type;
            this.level = level;
            this.btn = btn;
            nameText.text = UserData.characterDict[type][level - 1].Name;
            goldText.text = UserData.characterDict[type][level - 1].Salary.ToString();
        }


        /// <summary>
        /// Sends the request with no local gold check.
        /// </summary>
        public void OnBuyBtn()
        {
            StartCoroutine(Buy());
        }

        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.UPCharacterPanel);
        }

        public IEnumerator Buy()
        {
            string url = Util.game + "/useCharacter?storeId=" + UserData.store.Id +
                         "&index=" + type + "&level=" + level;
            url = Uri.EscapeUriString(url);
            using UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                // Non-success codes show the same fixed failure tip regardless of the server's
                // info.
                if (result.code == (int)StatusType.success)
                {
                    UserData.store.UseCharacterLevel = result.info.ToString();
                    btn.InitRefresh();
                }
                else
                {
                    Model.IO.tipswindowManager.CreateTipsWindow("提示", "支付失败，钱不够", "确认");
                }

                // Closes after any parsed reply; on network or HTTP errors the panel stays open.
                OnHidePanel();
            }
        }
    }
}
