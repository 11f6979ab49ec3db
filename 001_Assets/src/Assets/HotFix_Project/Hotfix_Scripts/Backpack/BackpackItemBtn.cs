using Common;
using Model;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using MELNOTIX.FWW.Tools;
using Hotfix;
using Hotfix.BackpackPanel;
using Hotfix.PanelBuying;
using Hotfix.PopupPanel;



public class BackpackItemBtn : MonoBehaviour
{

	public int type;
	public int level;
	public BackpackListBtn btn;
	public Image icon;
	public Image icon1;
	public Text nameText;
	public Text amountText;
	public Text panel1Text;
	public Image stateImage;
	public Image panel2Image;
	public Text panel2Text;
	public Button unLockBtn;

	public GameObject panel1;
	public GameObject panel2;
	void Awake()
	{
		InitBtn();
	}
	// Start is called before the first frame update
	void Start()
	{

	}

	public void InitBtn()
	{
		icon = Hotfix.GameUtil.GetComponent<Image>(gameObject);
		icon1 = Hotfix.GameUtil.GetChildComponent<Image>(gameObject, "Image");
		nameText = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "Text");
		amountText = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "panel1", "Text");

		panel1 = Hotfix.GameUtil.GetChildGameObject(gameObject, "panel1");
		panel2 = Hotfix.GameUtil.GetChildGameObject(gameObject, "panel2");
		panel1.SetActive(false);
		panel2.SetActive(false);

		panel1Text = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "panel1", "Text");
		panel2Image = Hotfix.GameUtil.GetChildComponent<Image>(gameObject, "panel2", "Image");
		panel2Text = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "panel2", "Text");
		stateImage = Hotfix.GameUtil.GetChildComponent<Image>(gameObject, "stateImage");
		unLockBtn = Hotfix.GameUtil.GetComponent<Button>(gameObject);
		unLockBtn.onClick.AddListener(OnUnlock);
	}

	public void InitBtn(int type, int level, BackpackListBtn btn)
	{
		this.type = type;
		this.level = level;
		this.btn = btn;
		nameText.text = UserData.itemDict[UserData.store.BigType][type][level-1].Name;
		InitRefresh();
		Hotfix.GameUtil.SetBackground(UserData.itemDict[UserData.store.BigType][type][level - 1].BigType + "/" + UserData.itemDict[UserData.store.BigType][type][level-1].Img, icon1,AssetType.Resource);
	}

	public void InitRefresh()
	{
		if (int.Parse(UserData.store.UnlockItemLevel.Split(',')[type]) >= level)
		{
			GetComponent<Image>().color = Color.white;
			panel1.SetActive(true);
			panel2.SetActive(false);
			Hotfix.GameUtil.SetBackground("蓝底图",icon,AssetType.Resource, AssetType.Round);
			stateImage.gameObject.SetActive(false);
			panel2Text.alignment = TextAnchor.MiddleRight;
		}
		else
		{
			GetComponent<Image>().color = new Color(150.0f / 255.0f, 150.0f / 255.0f, 150.0f / 255.0f);
			panel1.SetActive(false);
			panel2.SetActive(true);
			stateImage.gameObject.SetActive(false);
			panel2Text.alignment = TextAnchor.MiddleCenter;
		}
		if (int.Parse(UserData.store.UseItemLevel.Split(',')[type]) == level)
		{
			panel1.SetActive(true);
			panel2.SetActive(false);
			Hotfix.GameUtil.SetBackground("蓝底图带框",icon, AssetType.Resource, AssetType.Round);
			stateImage.gameObject.SetActive(true);
			panel2Text.alignment = TextAnchor.MiddleRight;
		}
		foreach (UserItem data in UserData.userItemDict.Values)
		{
			if (data.Item.MainType == type && data.Item.Level == level)
			{
				GetComponent<Image>().color = Color.white;
				amountText.text = "数量: "+ data.Amount.ToString()+"个";
				return;
			}
		}
		amountText.text = "数量: "+0+"个";
	}
	// Update is called once per frame
	void Update()
	{

	}

	public void OnUnlock()
	{
		if (int.Parse(UserData.store.UseItemLevel.Split(',')[type]) == level)
		{
			BuyPanel panel = Hotfix.IO.panelManager.OpenPanel(PanelType.BuyPanel).container.GetComponent<BuyPanel>();
			panel.InitPanel(type, level,btn);
		}
		else if (int.Parse(UserData.store.UnlockItemLevel.Split(',')[type]) >= level)
		{
			SellingPanel panel = Hotfix.IO.panelManager.OpenPanel(PanelType.SellingPanel).container.GetComponent<SellingPanel>();
			panel.InitPanel(type, level,btn);
		}
		else
		{
			UnLockItemPanel panel = Hotfix.IO.panelManager.OpenPanel(PanelType.UnLockItemPanel).container.GetComponent<UnLockItemPanel>();
			panel.InitPanel(type, level,this);
		}
	}

}
