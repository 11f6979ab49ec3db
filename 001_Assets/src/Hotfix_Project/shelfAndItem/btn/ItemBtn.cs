/*
 * Shows one owned UserItem with its icon, name and amount, and the add button opens the shelf
 * picker. The child lookups run in InitBtn(UserItem), not in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

using Hotfix;
using Model;

public class ItemBtn : MonoBehaviour {

	public UserItem data;

	public Image iconimage;
	public Text informationtext;
	public Button addbtn;

	void Awake() {
	}

	public void InitBtn()
	{
		iconimage = GameUtil.GetChildComponent<Image>(gameObject, "Icon");
		informationtext = GameUtil.GetChildComponent<Text>(gameObject, "Information");
		addbtn = GameUtil.GetChildComponent<Button>(gameObject, "AddBtn");

		addbtn.onClick.AddListener(OnAddBtn);
	}

	public void InitBtn(UserItem data)
	{
		InitBtn();
		this.data = data;

		InitRefresh();
	}

	/// <summary>
	/// Can be called again after data.Amount changes, to redraw the count.
	/// </summary>
	public void InitRefresh()
    {
		GameUtil.SetBackground(data.Item.Img.ToString(), iconimage, AssetType.Texture);
		
		informationtext.text = data.Item.Name;
		informationtext.text += "\n拥有：" + data.Amount;
    }

	public void OnAddBtn()
	{
		Hotfix.IO.panelManager.OpenPanel(PanelType.SelectShelfPanel);
	}
}
