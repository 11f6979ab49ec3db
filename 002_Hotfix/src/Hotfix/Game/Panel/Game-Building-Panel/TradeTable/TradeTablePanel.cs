/*
 * Shows one trade table in two scroll lists. Content1 holds the table's listed UserItems as type 1
 * TradeTableItemBtn rows, and Info shows their summed amount. Content2 holds every entry of
 * UserData.userItemDict as type 2 rows. Awake only finds children; InitPanel(TradeTable) fills the
 * lists once, and InitRefresh clears and rebuilds them after TradeTableItemBtn changes data or the
 * stock dictionary.
 */
using Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Util = Model.Util;

namespace Hotfix
{
    public class TradeTablePanel : MonoBehaviour
    {
        /// <summary>
        /// Table being shown; TradeTableItemBtn reads its Id for requests and replaces its
        /// UserItems.
        /// </summary>
        public TradeTable data;
        public Button backbtn;
        public Text infotext;
        public Text titletext;
        public GameObject Content1;
        public GameObject Content2;

        private void Awake()
        {
            InitPanel();
        }

        public void InitPanel()
        {
            backbtn = gameObject.GetChildComponent<Button>("BG", "BackBtn");
            infotext = gameObject.GetChildComponent<Text>("Info");
            titletext = gameObject.GetChildComponent<Text>("BG", "Title");
            Content1 = gameObject.GetChildGameObject("ScrollView1", "Viewport", "Content");
            Content2 = gameObject.GetChildGameObject("ScrollView2", "Viewport", "Content");
            backbtn.onClick.AddListener(OnHidePanel);
        }

        /// <summary>
        /// Appends rows without clearing Content1 or Content2, so it suits the first fill;
        /// InitRefresh handles later rebuilds.
        /// </summary>
        public void InitPanel(TradeTable data)
        {
            this.data = data;

            titletext.text = "交易桌";

            //防止刚创建交易桌就打开交易桌
            if (data.UserItems != null)
            {
                // num sums Amount over listed entries, e.g. 3 and 5 show 8; an empty array shows
                // 0, and a null array leaves the Info text unchanged.
                int num = 0;
                if (data.UserItems.Length != 0)
                {
                    foreach (UserItem userItem in data.UserItems)
                    {
                        GameObject go = Model.IO.assetManager.LoadGameObject(
                            "TradeTableItemBtn", false, Content1.transform,
                            true, AssetType.Prefab, AssetType.ResObj);
                        TradeTableItemBtn btn = GameUtil.AddComponent<TradeTableItemBtn>(go);
                        btn.InitBtn(userItem, 1);
                        num += userItem.Amount;
                    }
                }

                infotext.text = num.ToString();
            }

            foreach (UserItem userItem in UserData.userItemDict.Values)
            {
                GameObject go = Model.IO.assetManager.LoadGameObject(
                    "TradeTableItemBtn", false, Content2.transform,
                    true, AssetType.Prefab, AssetType.ResObj);
                TradeTableItemBtn btn = GameUtil.AddComponent<TradeTableItemBtn>(go);
                // Looks the entry up by its own Id, which relies on each dictionary key equalling
                // the entry's Id, as TradeTableItemBtn inserts them.
                btn.InitBtn(UserData.userItemDict[userItem.Id], 2);
            }
        }

        /// <summary>
        /// Content2 is always cleared and rebuilt; Content1 and the count are cleared and rebuilt
        /// only when UserItems is not null, so a null array keeps the old table rows.
        /// </summary>
        public void InitRefresh()
        {
            foreach (Transform child in Content2.transform)
            {
                child.gameObject.SafeDestroy();
            }

            if (data.UserItems != null)
            {
                foreach (Transform child in Content1.transform)
                {
                    child.gameObject.SafeDestroy();
                }

                int num = 0;

                foreach (UserItem userItem in data.UserItems)
                {
                    GameObject go = Model.IO.assetManager.LoadGameObject("TradeTableItemBtn", false, Content1.transform,
                        true, AssetType.Prefab, AssetType.ResObj);
                    TradeTableItemBtn btn = GameUtil.AddComponent<TradeTableItemBtn>(go);
                    btn.InitBtn(userItem, 1);
                    num += userItem.Amount;
                }

                infotext.text = num.ToString();
            }

            foreach (UserItem userItem in UserData.userItemDict.Values)
            {
                GameObject go = Model.IO.assetManager.LoadGameObject("TradeTableItemBtn", false, Content2.transform,
                    true, AssetType.Prefab, AssetType.ResObj);
                TradeTableItemBtn btn = GameUtil.AddComponent<TradeTableItemBtn>(go);
                btn.InitBtn(UserData.userItemDict[userItem.Id], 2);
            }
        }

        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.TradeTablePanel);
        }
    }
}
