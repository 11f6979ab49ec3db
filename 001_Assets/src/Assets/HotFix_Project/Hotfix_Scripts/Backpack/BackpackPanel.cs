/*
 * On Start, loads nine list buttons under Content and initialises them with types 0 through 8, so
 * each one builds its own item buttons.
 */
using Model;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Newtonsoft.Json;
using Hotfix;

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
