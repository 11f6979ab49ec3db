/*
 * One entry in the trade table list: shows the store id and item name, and on click loads that
 * store and hands off to the load panel to switch to it.
 */
using System.Collections;
using Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Hotfix
{
    public class TradeTableListBtn : MonoBehaviour
    {
        public TradeTableUserItem data;
        public Text nameText;
        private void Awake()
        {
            InitBtn();
        }

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void InitBtn()
        {
            nameText = gameObject.GetChildComponent<Text>("Name");

            Button button = gameObject.GetChildComponent<Button>("Button");
            button.onClick.AddListener(OnEnterMain);
        }

        public void InitBtn(TradeTableUserItem data)
        {
            this.data = data;
            // Overwrites then appends, so the label reads store id followed by item name with no
            // separator.
            nameText.text = "店铺id " + data.StoreId;
            nameText.text += "物品" + data.UserItem.Item.Name;
        }

        /// <summary>
        /// Waits for Util.GetStoreById to finish before clearing processing and buildings, then
        /// records in LoadData that MainPanel should open and this list and LoadPanel should clear,
        /// and only then opens LoadPanel.
        /// </summary>
        public IEnumerator EnterMain(int id)
        {
            //通过店铺id加载店铺
            yield return StartCoroutine(Util.GetStoreById<TradeTableListBtn>(this, id));
            IO.processingManager.ClearAllProcessing();
            IO.buildingManager.ClearAllBuilding();
            LoadData.loadid = 4;
            LoadData.open.Add(PanelType.MainPanel);
            LoadData.clear.Add(PanelType.TradeTableListPanel);
            LoadData.clear.Add(PanelType.LoadPanel);
            LoadData.bloadpanel = true;
            IO.panelManager.OpenPanel(PanelType.LoadPanel);
        }

        public void OnEnterMain()
        {
            StartCoroutine(EnterMain(data.StoreId));
        }
    }
}
