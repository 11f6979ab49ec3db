/*
 * A single entry in the commodity list that shows an item name. Pressing its add button appends
 * its DeliveryItem to the CommodityPanel's cart and rewrites that panel's count text.
 */
using Hotfix;
using Model;
using UnityEngine;
using UnityEngine.UI;


    public class CommodityBtn : MonoBehaviour
    {
        public DeliveryItem data;
        public Text infotext;

        void Awake()
        {
            InitBtn();
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        public void InitBtn()
        {
            infotext = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "Info");
            Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "AddBtn").onClick.AddListener(OnAddBtn);
        }

        public void InitBtn(DeliveryItem data)
        {
            this.data = data;
            infotext.text = "物品名称: " + data.Item.Name;
        }

        public void OnAddBtn()
        {

            CommodityPanel panel = Hotfix.GameUtil.GetComponent<CommodityPanel>(Hotfix.IO.panelManager.GetPanelInfo(PanelType.CommodityPanel).container);
            // Each press appends again, so the same item can be in the cart several times, and the
            // count shown is the list length.
            panel.shoppingCartPanelList.Add(data);
            panel.info.text = "当前购物车\n" + panel.shoppingCartPanelList.Count + "件物品";
        }
    }
