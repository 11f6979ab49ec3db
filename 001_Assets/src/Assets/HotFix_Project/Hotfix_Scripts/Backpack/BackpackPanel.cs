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

public partial class BackpackPanel : MonoBehaviour
{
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
}
