/*
 * One shop entry for an Item, showing its icon, name, remaining purchase allowance and unit price.
 * The add button appends a delivery of this item to the open ShopPanel's list.
 */
using UnityEngine;
using UnityEngine.UI;

using Hotfix;
using Model;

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
		iconimage = GameUtil.GetChildComponent<Image>(gameObject, "Icon", "Icon");
		nametext = GameUtil.GetChildComponent<Text>(gameObject, "Name");
		informationtext = GameUtil.GetChildComponent<Text>(gameObject, "Information");
		pricetext = GameUtil.GetChildComponent<Text>(gameObject, "Price");

		addBtn = GameUtil.GetChildComponent<Button>(gameObject, "AddBtn");

		addBtn.onClick.AddListener(OnAddBtn);
	}

	public void InitBtn(Item data)
	{
		this.data = data;

		InitRefresh();
	}

	public void InitRefresh()
	{
		GameUtil.SetBackground(data.Img.ToString(), iconimage, AssetType.Texture);
		
		nametext.text = data.Name;
		// The remaining allowance is read from storerules, keyed by this Item's Id.
		informationtext.text = "可采购物品 " + UserData.storerules[data.Id].ResidueBuy;
		pricetext.text = "单价 " + data.Price;
	}

	public void OnAddBtn()
	{
		// Each click adds a new DeliveryItem with a fixed 100, so two clicks add two separate
		// entries.
		Hotfix.IO.panelManager.GetPanelInfo(PanelType.ShopPanel).container.GetComponent<ShopPanel>().deliveryList.Add(new DeliveryItem(data, 100));
	}
}
