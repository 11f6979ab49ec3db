/*
 * A message panel. Awake finds the tips text, the info text and the back button under BG.
 * InitPanel(string, string) fills both texts, and the back button clears the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

using Hotfix;
using Model;

public class ReportPanel : MonoBehaviour {

	public Button backBtn;
	public Text tips;
	public Text info;

	public void Awake() {
		InitPanel();
	}

	// Use this for initialization
	public void Start () {
		
	}
	
	public void InitPanel() {
		backBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "Tips", "BackBtn");
		tips = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Tips", "Text");
		info = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
		backBtn.onClick.AddListener(OnBackBtn);
	}

	/// <summary>
	/// Needs the Awake lookups to have run first. The parameters share the fields' names, so
	/// "this." picks the Text components.
	/// </summary>
	public void InitPanel(string tips, string info) {
		this.tips.text = tips;
		this.info.text = info;
	}

	public void OnBackBtn() {
		Hotfix.IO.panelManager.ClearPanel(PanelType.ReportPanel);
	}
}
