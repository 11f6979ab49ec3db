/*
 * Upgrades the current store. Awake binds the mask and upgrade buttons and shows the upgrade cost,
 * and UP sends /storeLevelUp with the store id. On success it raises the level on both
 * UserData.store and the scene store and reports a customer unlocked at the new level. It also
 * charges the gold amount the server returns and refreshes the store and main panel before
 * starting the guide step.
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
    public class UPStorePanel : MonoBehaviour
    {
        public Button backBtn;

        public Button upBtn;


        public Text goldText;

        private void Awake()
        {
            backBtn = gameObject.GetChildComponent<Button>("Mask");

            backBtn.onClick.AddListener(OnHidePanel);

            upBtn = gameObject.GetChildComponent<Button>("BG", "UPBtn");

            upBtn.onClick.AddListener(OnUPBtn);

            goldText = gameObject.GetChildComponent<Text>("BG", "UPBtn", "Text");

            // Cost shown is (Level + 1) × 100, e.g. level 2 shows 300; it is computed once in
            // Awake, while the amount charged comes from the server reply.
            goldText.text = "升级 " + ((UserData.store.Level + 1) * 100).ToString();
        }

        private void Update()
        {
        }

        public void OnUPBtn()
        {
            StartCoroutine(UP());
        }

        public IEnumerator UP()
        {
            string url = Util.game + "/storeLevelUp?" +
                         "storeId=" + UserData.store.Id;
            url = Uri.EscapeUriString(url);
            using UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();

            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                //反序列化结果
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (result.code == (int)StatusType.success)
                {
                    UserData.store.Level++;
                    // The lookup uses the level after the increment, so a customer keyed by the
                    // new level triggers the unlock tip.
                    if (UserData.customerDict.TryGetValue(UserData.store.Level, out var customer))
                    {
                        Model.IO.tips3Manager.CreateTips3("恭喜解锁新顾客" + customer.Name);
                    }

                    IO.storeManager.GetStore(UserData.store.Slot).data.Level++;
                    Model.IO.tips2Manager.CreateTips2("升级成功");
                    // int.Parse throws if info is not numeric, which would skip the refreshes
                    // below and the close.
                    UserData.user.Gold -= int.Parse(result.info.ToString());
                    IO.storeManager.GetStore(UserData.store.Slot).InitRefresh();
                    //主界面金币更新
                    IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>()
                        .InitRefresh();

                    UserData.guideId = 9;
                    IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().StartGuide();
                }
                else
                {
                    // On failure info is shown as tip text.
                    Model.IO.tips2Manager.CreateTips2(result.info.ToString());
                }

                OnHidePanel();
            }
        }

        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.UPStorePanel);
        }
    }
}
