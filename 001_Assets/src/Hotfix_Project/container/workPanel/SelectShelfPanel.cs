/*
 * Builds a scrollable picker with one SelectShelfBtn for each Container in UserData.containers;
 * the back button clears this panel through the panel manager.
 */
using UnityEngine;
using UnityEngine.UI;

using Hotfix;
using Model;

public class SelectShelfPanel : MonoBehaviour
{
	public Button backbtn;
	public Text titletext;

	public GameObject Content;

	private void Awake()
	{
		InitPanel();
	}

	public void InitPanel()
	{
		backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
		titletext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Title");

		Content = GameUtil.GetChildGameObject(gameObject, "ScrollView", "Viewport", "Content");

		backbtn.onClick.AddListener(OnHidePanel);
		// The list is built once per instance in Awake, so it is a snapshot of the containers at
		// that moment. An empty dictionary leaves Content empty.
		foreach(var container in UserData.containers.Values){
			GameObject btnObject = Model.IO.assetManager.LoadGameObject("SelectShelfBtn", false, Content.transform, true, AssetType.UI, AssetType.Prefab);
			GameUtil.AddComponent<SelectShelfBtn>(btnObject).InitBtn(container);
		}
	}

	public void OnHidePanel()
	{
		Hotfix.IO.panelManager.ClearPanel(PanelType.SelectShelfPanel);
	}
}
