/*
 * One shop entry showing an item's icon, name, remaining purchasable count and unit price; its add
 * button appends the item to the open ShopPanel's delivery list. Awake finds the widgets, then
 * InitBtn(Item) stores the item and fills them.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix
{
    public class ShopItemBtn : MonoBehaviour
    {
        public Item data;
        public Image iconimage;
        public Text nametext;
        public Text informationtext;
        public Text pricetext;
        public Button addBtn;
        private void Awake()
        {
            InitBtn();
        }
        public void InitBtn()
        {
            iconimage = GameUtil.GetChildComponent<Image>(this.gameObject, "Icon", "Icon");
            nametext = GameUtil.GetChildComponent<Text>(this.gameObject, "Name");
            informationtext = GameUtil.GetChildComponent<Text>(this.gameObject, "Information");
            pricetext = GameUtil.GetChildComponent<Text>(this.gameObject, "Price");
            addBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "AddBtn");
            addBtn.onClick.AddListener(OnAddBtn);
        }
        public void InitBtn(Item data)
        {
            this.data = data;
            InitRefresh();
        }
        public void InitRefresh()
        {
            GameUtil.SetBackground(data.Img.ToString(), iconimage, AssetType.ShopItemIcon);
            nametext.text = data.Name;
            // The remaining count comes from UserData.storerules keyed by the item's Id, so an
            // item without a rule throws KeyNotFoundException.
            informationtext.text = "可采购物品 "+UserData.storerules[data.Id].ResidueBuy;
            pricetext.text = "单价 "+data.Price;
        }
        public void OnAddBtn()
        {
            ShopPanel panel = IO.panelManager.GetPanelInfo(PanelType.ShopPanel).container.GetComponent<ShopPanel>();
            // ShopPanel must already be open. Every click appends a new DeliveryItem with 100 as
            // its second argument rather than changing an existing one.
            panel.deliveryList.Add(new DeliveryItem(data, 100));
        }
    }
}
