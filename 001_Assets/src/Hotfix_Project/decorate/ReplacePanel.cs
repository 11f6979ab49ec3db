/*
 * Confirms switching the store to a shelf style. InitPanel shows the icon and name of the shelf at
 * the given type and level, and the replace button sends a useShelf request. On success the
 * store's UseLevel takes the server's info, every item button registered for this type on the
 * calling DecorateListBtn is refreshed, and the main panel redraws the store. Any server reply
 * closes the panel, but a network error only logs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;

using Hotfix;
using Model;

public class ReplacePanel : MonoBehaviour {

	public DecorateListBtn btn;
	public int type;
	public int level;

	public Image icon;
	public Text nameText;
	public Button replaceBtn;
	public Button backBtn;

	// Use this for initialization
	void Awake () {
		icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Icon", "Image");
		replaceBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "ReplaceBtn");
		replaceBtn.onClick.AddListener(OnReplaceBtn);
		backBtn = GameUtil.GetChildComponent<Button>(gameObject, "Mask");
		backBtn.onClick.AddListener(OnHidePanel);
		nameText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
	}

	// Update is called once per frame
	void Update () {

	}

	public void InitPanel(int type, int level, DecorateListBtn btn) {
		this.type = type;
		this.level = level;
		this.btn = btn;
		// level is 1-based: level 1 reads element 0 of the list for the store's BigType and this
		// type. Level 0, or a level past the end of the list, throws.
		GameUtil.SetBackground(UserData.shelfDict[UserData.store.BigType][type][level-1].Img.ToString(), icon, AssetType.DecoratePackage);
    	nameText.text = UserData.shelfDict[UserData.store.BigType][type][level-1].Name;
	}

	public void OnReplaceBtn() {
		StartCoroutine(UseShelf());
	}

	public void OnHidePanel() {
		Hotfix.IO.panelManager.ClearPanel(PanelType.ReplacePanel);
	}

	public IEnumerator UseShelf() {
        string path = Util.game + "/useShelf?storeId=" + UserData.store.Id + 
                        "&index=" + type + "&level=" + level;
        path = System.Uri.EscapeUriString(path);
        using UnityWebRequest webrequest = UnityWebRequest.Get(path);
        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError){
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if(json.code == (int)StatusType.success){
            	// UseLevel keeps the raw server text. SellingPanel later splits it on commas and
            	// reads it by type index.
            	UserData.store.UseLevel = json.info.ToString();
            	foreach(var b in btn.decorateItemBtnDict[type]){
            		b.InitRefresh();
            	}
            	Hotfix.IO.panelManager.OpenPanel(PanelType.MainPanel).container.GetComponent<MainPanel>().InitStoreRefresh();
            	Model.IO.tips2Manager.CreateTips2("使用成功", null);
            }else{
            	Model.IO.tips2Manager.CreateTips2("使用失败", null);
            }
            // This runs for both success and failure codes, so the panel closes after every parsed
            // reply.
            OnHidePanel();
        }
	}
}
