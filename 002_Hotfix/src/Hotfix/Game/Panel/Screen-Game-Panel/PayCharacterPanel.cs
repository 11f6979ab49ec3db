/*
 * Pays a character's salary for the current store. InitPanel fixes type and level and shows the
 * name, salary per day, level-up cost and icon of UserData.characterDict[type][level - 1].
 * OnPayBtn checks gold locally, then Pay sends /useCharacter; on success it charges the salary,
 * marks the matching user character as working, spawns an employee at the store and refreshes the
 * originating CharacterItemBtn. InitPanel must run before either button is used, since both read
 * type, level and btn.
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
    public class PayCharacterPanel : MonoBehaviour
    {
        public int type;
        public int level;
        public CharacterItemBtn btn;
        public Image icon;
        public Text nameText;
        public Text goldText;

        public Text levelupText;

        public Button payBtn;
        public Button upBtn;
        public Button backBtn;

        private void Awake()
        {
            icon = gameObject.GetChildComponent<Image>("BG", "Icon", "Image");

            payBtn = gameObject.GetChildComponent<Button>("BG", "PayBtn");

            payBtn.onClick.AddListener(OnPayBtn);

            upBtn = gameObject.GetChildComponent<Button>("BG", "UPBtn");

            upBtn.onClick.AddListener(OnUPBtn);

            backBtn = gameObject.GetChildComponent<Button>("Mask");

            backBtn.onClick.AddListener(OnHidePanel);

            nameText = gameObject.GetChildComponent<Text>("BG", "Text");
            goldText = gameObject.GetChildComponent<Text>("BG", "PayBtn", "Gold");
            levelupText = gameObject.GetChildComponent<Text>("BG", "UPBtn", "Gold");
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// level is 1-based: level 1 reads index 0 of the type's list, and level 0 throws.
        /// </summary>
        public void InitPanel(int type, int level, CharacterItemBtn btn)
        {
            this.type = type;
            this.level = level;
            this.btn = btn;
            nameText.text = UserData.characterDict[type][level - 1].Name;
            goldText.text = UserData.characterDict[type][level - 1].Salary + "/天";
            levelupText.text = UserData.characterDict[type][level - 1].LevelUp4Gold.ToString();
            GameUtil.SetBackground(UserData.characterDict[type][level - 1].Img.ToString(), icon, AssetType.Sprite);
        }


        /// <summary>
        /// Gold equal to the salary passes; e.g. gold 80 against salary 100 shows the shortfall tip
        /// and sends no request.
        /// </summary>
        public void OnPayBtn()
        {
            if (UserData.user.Gold >= UserData.characterDict[type][level - 1].Salary)
            {
                StartCoroutine(Pay());
            }
            else
            {
                Model.IO.tipswindowManager.CreateTipsWindow("提示", "支付失败，钱不够", "确认");
            }
        }

        /// <summary>
        /// Only shows a tip; no level-up request is sent from this panel.
        /// </summary>
        public void OnUPBtn()
        {
            Model.IO.tipswindowManager.CreateTipsWindow("提示", "未完成", "确认");
        }

        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.PayCharacterPanel);
        }

        public IEnumerator Pay()
        {
            // index carries type and level carries the 1-based level, matching the characterDict
            // lookup.
            string url = Util.game + "/useCharacter?storeId=" + UserData.store.Id +
                         "&index=" + type + "&level=" + level;
            url = Uri.EscapeUriString(url);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            // Network or HTTP errors are only logged and leave the panel open.
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (result.code == (int)StatusType.success)
                {
                    // Deducts the same salary that OnPayBtn checked, then redraws the main panel's
                    // gold.
                    UserData.user.Gold -= UserData.characterDict[type][level - 1].Salary;
                    IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>()
                        .InitRefresh();
                    // Takes the server's info text verbatim as the store's UseCharacterLevel.
                    UserData.store.UseCharacterLevel = result.info.ToString();
                    // The user character is keyed by the chosen entry's CharacterType; that same
                    // object is passed on to spawn the employee at the store's position.
                    UserData.userCharacterDict[UserData.characterDict[type][level - 1].CharacterType].Working = true;
                    btn.InitRefresh();
                    IO.playercharacterManager.CreateShopEmployeeCharacter(
                        UserData.userCharacterDict[UserData.characterDict[type][level - 1].CharacterType],
                        IO.storeManager.GetStore(UserData.store.Slot).transform.position);
                    Model.IO.tips2Manager.CreateTips2("支付工资成功~");
                }
                else
                {
                    Model.IO.tipswindowManager.CreateTipsWindow("提示", "支付失败，钱不够", "确认");
                }

                // Any parsed reply, success or not, closes the panel.
                OnHidePanel();
            }
        }
    }
}
