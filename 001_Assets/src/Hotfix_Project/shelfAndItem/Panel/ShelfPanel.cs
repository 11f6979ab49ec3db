/*
 * Shows one shelf container. Content1 lists the goods on it with a used-over-capacity count, and
 * Content2 lists stock whose MainType matches the container's. InitPanel(Container) also opens the
 * character bag panel and stops camera movement. OnHidePanel turns camera movement back on and
 * clears both panels. InitRefresh rebuilds the lists from current data after a change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

using Hotfix;
using Model;

public class ShelfPanel : MonoBehaviour
{
	public Container data;

	public Button backbtn;
	public Text infotext;
	public Text titletext;

	public GameObject Content1;
	public GameObject Content2;

	private void Awake()
	{
		InitPanel();
	}

	public void InitPanel()
	{
		backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
		infotext = GameUtil.GetChildComponent<Text>(gameObject, "Info");
		titletext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Title");

		Content1 = GameUtil.GetChildGameObject(gameObject, "ScrollView1", "Viewport", "Content");
		Content2 = GameUtil.GetChildGameObject(gameObject, "ScrollView2", "Viewport", "Content");

		backbtn.onClick.AddListener(OnHidePanel);
	}

	public void InitPanel(Container data)
	{
		Hotfix.IO.panelManager.OpenPanel(PanelType.StoreCharacterBagPanel).container.GetComponent<StoreCharacterBagPanel>().InitPanel(true);
		Camera.main.gameObject.GetComponent<CameraMove>().isMove = false;
		this.data = data;
		Debug.Log(data.Name);
		titletext.text = data.Name;
		if(data.UserItems==null){
			// Capacity is Level * 100. For example, level 3 with items of 20 and 45 shows "65 /
			// 300". A null UserItems shows 0 used.
			infotext.text = "0 / " + (data.Level*100);
		}else{
			int sum = 0;
			if(data.UserItems.Length!=0){
				foreach(var d in data.UserItems){
            		GameUtil.AddComponent<ShelfItemBtn>(Model.IO.assetManager.LoadGameObject("ShelfItemBtn", false, Content1.transform, true, AssetType.UI, AssetType.Prefab)).InitBtn(d, 1);
            		sum = sum + d.Amount;
            	}
			}
            
            infotext.text = sum + " / " + (data.Level*100);
		}
		
		// Content2 is not cleared here, so a second InitPanel(Container) call on the same instance
		// adds the stock buttons again.
		foreach(var d in UserData.userItemDict.Values){
			if(d.Item.MainType == data.MainType){
				GameUtil.AddComponent<ShelfItemBtn>(Model.IO.assetManager.LoadGameObject("ShelfItemBtn", false, Content2.transform, true, AssetType.UI, AssetType.Prefab)).InitBtn(UserData.userItemDict[d.Id], 2);
			}
		}
	}

	public void InitRefresh(){
		// Content2 is always cleared. Content1 is cleared only when UserItems is non-null.
		foreach(var d in Content2.transform){
			GameUtil.SafeDestroy(((Transform)d).gameObject);
		}
		if(data.UserItems==null){
			infotext.text = "0 / " + (data.Level*100);
		}else{
			foreach(var d in Content1.transform){
				GameUtil.SafeDestroy(((Transform)d).gameObject);
			}

			
			int sum = 0;
			foreach(var d in data.UserItems){
        		GameUtil.AddComponent<ShelfItemBtn>(Model.IO.assetManager.LoadGameObject("ShelfItemBtn", false, Content1.transform, true, AssetType.UI, AssetType.Prefab)).InitBtn(d, 1);
        		sum = sum + d.Amount;
        	}
            
            infotext.text = sum + " / " + (data.Level*100);
		}
		
		foreach(var d in UserData.userItemDict.Values){
			if(d.Item.MainType == data.MainType){
				GameUtil.AddComponent<ShelfItemBtn>(Model.IO.assetManager.LoadGameObject("ShelfItemBtn", false, Content2.transform, true, AssetType.UI, AssetType.Prefab)).InitBtn(UserData.userItemDict[d.Id], 2);
			}
		}
	}

	public void OnHidePanel()
	{	
		// Restores the camera movement that InitPanel turned off.
		Camera.main.gameObject.GetComponent<CameraMove>().isMove = true;
		Hotfix.IO.panelManager.ClearPanel(PanelType.ShelfPanel);
		Hotfix.IO.panelManager.ClearPanel(PanelType.StoreCharacterBagPanel);
	}

	
}
