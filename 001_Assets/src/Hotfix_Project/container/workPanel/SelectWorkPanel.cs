/*
 * Offers two choices that each tell the StartAnimatorPanel to advance and then clear this panel.
 * The job button passes 1 and the pioneer button passes 2.
 */
using UnityEngine;
using UnityEngine.UI;

using Hotfix;
using Model;

public class SelectWorkPanel : MonoBehaviour
{
	public Button jobBtn;
	public Button pioneerBtn;
	private void Awake()
	{
		jobBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "JobBtn");
		pioneerBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "PioneerBtn");
		jobBtn.onClick.AddListener(OnJobBtn);
		pioneerBtn.onClick.AddListener(OnPioneerBtn);
	}

	public void OnJobBtn()
	{
		// Next runs before this panel is cleared, and it needs StartAnimatorPanel to be held by
		// the panel manager.
		Hotfix.IO.panelManager.GetPanelInfo(PanelType.StartAnimatorPanel).container.GetComponent<StartAnimatorPanel>().Next(1);
		OnHidePanel();
	}
	
	public void OnPioneerBtn()
	{
		Hotfix.IO.panelManager.GetPanelInfo(PanelType.StartAnimatorPanel).container.GetComponent<StartAnimatorPanel>().Next(2);
		OnHidePanel();
	}
	private void OnHidePanel(){
		Hotfix.IO.panelManager.ClearPanel(PanelType.SelectWorkPanel);
	}
}
