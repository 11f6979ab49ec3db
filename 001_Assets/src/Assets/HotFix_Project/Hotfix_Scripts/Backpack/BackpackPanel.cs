using MELNOTIX.FWW.Tools;
using Model;
using Common;
using UnityEngine.Networking;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Newtonsoft.Json;
using Hotfix;
using Hotfix.BackpackPanel;
using Hotfix.BuildingPanel;
using Hotfix.CharacterPanel;
using Hotfix.FloorPanel;
using Hotfix.GuidePanel;
using Hotfix.MainPanel;

public class BackpackPanel : MonoBehaviour
{

	public Button backBtn;
	public GameObject Content;
	bool upDir = true;
	public ScrollRect holdedScroll;
	Vector3 startPos;
	float contentX;
	Vector3 offPos;

	bool dirInited;
	void Awake()
	{
		backBtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "Mask");
		Content = Hotfix.GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View", "Viewport", "Content");
		backBtn.onClick.AddListener(OnHidePanel);
	}
	void Start()
	{
		for (int i = 0; i < 9; i++)
		{
			Hotfix.GameUtil.AddComponent<BackpackListBtn>(
				Model.IO.assetManager.LoadGameObject("BackpackListBtn", false, Content.transform, true, AssetType.Round, AssetType.Json)
			).
				InitBtn(i);
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			foreach (var item in GetComponentsInChildren<ScrollRect>())
			{
				if (item.transform.parent.GetComponent<BackpackListBtn>() == null)
				{
					continue;
				}
				if (RectTransformUtility.RectangleContainsScreenPoint(item.GetComponent<RectTransform>(), Input.mousePosition))
				{
					holdedScroll = item;
					contentX = GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").position.x;
					startPos = Input.mousePosition;
					offPos = GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").position-Input.mousePosition;
					break;
				}
			}
		}

		if (Input.GetMouseButton(0) && holdedScroll != null)
		{
			Vector3 dir = Input.mousePosition - startPos;
			if (dir.magnitude > 50 && !dirInited)
			{
				dirInited = true;
				if (Mathf.Abs(dir.y) > Mathf.Abs(dir.x))
				{
					upDir = true;
					holdedScroll.enabled = false;
				}
				else
				{
					upDir = false;
				}
			}
			if (upDir)
			{
				Vector3 dic;
				RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").parent.GetComponent<RectTransform>(), Input.mousePosition, null, out dic);
				dic.x = contentX;
				dic.y += offPos.y;
				GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").position = dic;
			}
		}

		if (Input.GetMouseButtonUp(0) && holdedScroll != null)
		{
			holdedScroll.enabled = true;
			holdedScroll = null;
			dirInited = false;
		}
	}

	public void OnHidePanel()
	{
		Hotfix.IO.panelManager.ClearPanel(PanelType.BackpackPanel);
	}
}
