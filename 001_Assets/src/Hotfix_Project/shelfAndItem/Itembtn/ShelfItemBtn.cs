/*
 * Represents one UserItem in ShelfPanel, in a mode chosen by InitBtn's type. Type 1 is goods on
 * the shelf: it shows the selling price and the click takes them off sale. Any other type is
 * stock: it shows the purchase price and the click opens PutShelfPanel. Taking goods off sale
 * sends the whole amount, merges it back into UserData.userItemDict, drops the entry from the
 * shelf's UserItems, and has ShelfPanel redraw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;

using Hotfix;
using Model;

public class ShelfItemBtn : MonoBehaviour
{
	public UserItem data;

	public Image iconimage;
	public Text nametext;
	public Text infotext;

	public Button btn;

	private void Awake()
	{
		InitBtn();
	}

	public void InitBtn()
	{
		iconimage = GameUtil.GetChildComponent<Image>(gameObject, "Icon");
		nametext = GameUtil.GetChildComponent<Text>(gameObject, "Name");
		infotext = GameUtil.GetChildComponent<Text>(gameObject, "Info");

		btn = GameUtil.GetChildComponent<Button>(gameObject, "Btn");
	}

	public void InitBtn(UserItem data, int type)
	{
		this.data = data;

		GameUtil.SetBackground(data.Item.Img.ToString(), iconimage, AssetType.Texture, AssetType.ShelfItemTexture);
		
		nametext.text = data.Item.Name;
		// Each call adds a listener, and ShelfPanel creates a new object for every entry on each
		// redraw.
		if(type == 1){
			infotext.text = "售价: " + data.Price + "元\n剩余: " + data.Amount + "件";
			btn.onClick.AddListener(OutSale);
		}else{
			infotext.text = "进价: " + data.Item.Price + "元\n剩余: " + data.Amount + "件";
			btn.onClick.AddListener(OnShowPutShelfPanel);
		}
		
	}

	public void OnShowPutShelfPanel()
	{
		GameUtil.GetComponent<PutShelfPanel>(Hotfix.IO.panelManager.OpenPanel(PanelType.PutShelfPanel).container).InitPanel(data);
	}

	public void OutSale() {
		StartCoroutine(Sale());
	}

	public IEnumerator Sale() {
		// Reads the open ShelfPanel for the container Id, and later for its Content1 and data.
		ShelfPanel panel = GameUtil.GetComponent<ShelfPanel>(Hotfix.IO.panelManager.GetPanelInfo(PanelType.ShelfPanel).container);
		string path = Util.game + "/outSale?userItemId=" + data.Id + 
                        "&containerId=" + panel.data.Id + "&amount=" + data.Amount + "&storeId=" + UserData.store.Id;
        path = System.Uri.EscapeUriString(path);
        UnityWebRequest webrequest = UnityWebRequest.Get(path);
        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError){
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if(json.code == (int)StatusType.success){
            	Item item = data.Item;
            	bool found = false;
            	// Every stock entry with the same Item Id gets the full shelf amount added. For
            	// example, 5 in stock plus 3 taken off the shelf gives 8.
            	foreach(var d in UserData.userItemDict.Values){
            		if(d.Item.Id == data.Item.Id){
            			d.Amount = d.Amount + data.Amount;
            			found = true;
            		}
            	}
            	if(!found){
            		// When no stock entry matched, the new entry's Id is the server's info if that
            		// is present, otherwise the shelf entry's own Id. A mode-2 button for it is
            		// added to Content1.
            		if(json.info.ToString() == "" || json.info.ToString() == null){
            			UserItem userItem = new UserItem(data.Id, new Item(item.Id, item.Name, item.BigType, item.MainType, item.Price, item.Img, item.Des), data.Amount, data.Price);
	            		GameUtil.AddComponent<ShelfItemBtn>(Model.IO.assetManager.LoadGameObject("ShelfItemBtn", false, panel.Content1.transform, true, AssetType.UI, AssetType.Prefab)).InitBtn(userItem, 2);
	            		UserData.userItemDict.Add(data.Id, userItem);
            		}else{
            			UserItem userItem = new UserItem(int.Parse(json.info.ToString()), new Item(item.Id, item.Name, item.BigType, item.MainType, item.Price, item.Img, item.Des), data.Amount, data.Price);
	            		GameUtil.AddComponent<ShelfItemBtn>(Model.IO.assetManager.LoadGameObject("ShelfItemBtn", false, panel.Content1.transform, true, AssetType.UI, AssetType.Prefab)).InitBtn(userItem, 2);
	            		UserData.userItemDict.Add(userItem.Id, userItem);
            		}
            	}
            	// This always sets Amount to 0, so the shelf entry is then removed from UserItems
            	// by Item Id.
            	data.Amount = data.Amount - data.Amount;
            	if(data.Amount == 0){
            		List<UserItem> userItems = new List<UserItem>();
	            	foreach(var d in panel.data.UserItems){
	            		if(d.Item.Id != data.Item.Id){
	            			userItems.Add(d);
	            		}
	            	}
	            	panel.data.UserItems = userItems.ToArray();
	            }
            	// Redraws the count and both lists from the updated data.
            	panel.InitRefresh();
            }
        }
	}
}
