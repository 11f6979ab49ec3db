/*
 * Shows one Container's name in a list entry and, when clicked, opens the shelf panel and fills it
 * with that Container.
 */
using UnityEngine;
using UnityEngine.UI;

using Hotfix;
using Model;

public class SelectShelfBtn : MonoBehaviour {

	public Container data;

	public Text nametext;
	public Button btn;

	private void Awake()
	{
		InitBtn();
	}

	public void InitBtn()
	{
		nametext = GameUtil.GetChildComponent<Text>(gameObject, "Name");
		btn = GameUtil.GetChildComponent<Button>(gameObject, "Btn");
		btn.onClick.AddListener(OnSelect);
	}

	/// <summary>
	/// Relies on Awake having already found nametext.
	/// </summary>
	public void InitBtn(Container data)
	{
		this.data = data;
		nametext.text = data.Name;
	}

	public void OnSelect()
	{
		GameUtil.GetComponent<ShelfPanel>(Hotfix.IO.panelManager.OpenPanel(PanelType.ShelfPanel).container).InitPanel(data);
	}
}
