/*
 * A commodity row that shows one delivery item's name; its add button puts that item into the open
 * CommodityPanel's shopping cart and updates the cart count text.
 */
using UnityEngine;
using UnityEngine.UI;
using Model;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Hotfix
{
    public class CommodityBtn : MonoBehaviour
    {
        public DeliveryItem data;

        public Text infotext;

        private void Awake()
        {
            InitBtn();
        }
        private void Start()
        {

        }

        private void Update()
        {

        }
        public void InitBtn()
        {


            infotext = GameUtil.GetChildComponent<Text>(this.gameObject, "Info");

            GameUtil.GetChildComponent<Button>(this.gameObject, "AddBtn").onClick.AddListener(OnAddBtn);
        }
        /// <summary>
        /// Needs Awake to have found infotext first.
        /// </summary>
        public void InitBtn(DeliveryItem data)
        {
            this.data = data;
            infotext.text = "物品名称: " + data.Item.Name;
        }
        public void OnAddBtn()
        {

            CommodityPanel commodityPanel = GameUtil.GetComponent<CommodityPanel>(IO.panelManager.GetPanelInfo(PanelType.CommodityPanel).container);
            // Appends without checking for duplicates, so two presses on an empty cart make the
            // count 2.
            commodityPanel.shoppingCartPanelList.Add(data);
            commodityPanel.info.text = "当前购物车\n" + commodityPanel.shoppingCartPanelList.Count + "件物品";
        }

    }
}
