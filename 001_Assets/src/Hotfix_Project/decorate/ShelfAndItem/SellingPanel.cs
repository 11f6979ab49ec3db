/*
 * Shows one backpack item at a given type and level and puts it on sale. OnUseBtn first checks the
 * store's comma-separated unlock and use strings, and only then starts the useItem request. On
 * success UseItemLevel takes the server's info, the BackpackListBtn's buttons for this type are
 * refreshed, and a tip is shown. Any server reply closes the panel, while a network error is only
 * logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;

using Hotfix;
using Model;

public class SellingPanel : MonoBehaviour {

	public BackpackListBtn btn;
	public int type;
	public int level;
	public Text nameText;
	public Text infoText;
	public Image icon;
	public Button useBtn;
	public Button backBtn;
	
	// Use this for initialization
	void Awake () {
		useBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UseBtn");
		useBtn.onClick.AddListener(OnUseBtn);
		backBtn = GameUtil.GetChildComponent<Button>(gameObject, "Mask");
		backBtn.onClick.AddListener(OnHidePanel);
		nameText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
		infoText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
		icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Image", "Image");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void InitPanel(int type, int level, BackpackListBtn btn)
	{
		this.type = type;
		this.level = level;
		this.btn = btn;
		// Uses the same 1-based level indexing: level 1 is element 0 of itemDict for the store's
		// BigType and this type. The icon path is the item's BigType, then a slash, then Img.
		nameText.text = UserData.itemDict[UserData.store.BigType][type][level-1].Name;
		infoText.text = "等级 : " + UserData.itemDict[UserData.store.BigType][type][level-1].Level + 
						"\n经验增加 : " + UserData.itemDict[UserData.store.BigType][type][level-1].EXP;
		GameUtil.SetBackground(UserData.itemDict[UserData.store.BigType][type][level-1].BigType + "/" + UserData.itemDict[UserData.store.BigType][type][level-1].Img, icon, AssetType.Texture);
	}

	public void OnUseBtn() {
		string[] unlocks = UserData.store.UnlockLevel.Split(',');
		string[] uses = UserData.store.UseLevel.Split(',');
		// Each string holds one number per type. For example, UnlockLevel "1,0,2" and UseLevel
		// "1,0,1" with type 2 give 2 and 1, so the request goes ahead. Type 1 gives 0 and shows
		// the hint to use a shelf first. A type past the end of either list throws.
		if(int.Parse(unlocks[type])>0&&int.Parse(uses[type])>0){
			StartCoroutine(UseItem());
		}else{
			Model.IO.tips2Manager.CreateTips2("请先使用货架", null);
			OnHidePanel();
		}
	}

	public void OnHidePanel(){
		Hotfix.IO.panelManager.ClearPanel(PanelType.SellingPanel);
	}

	public IEnumerator UseItem() {
        string path = Util.game + "/useItem?storeId=" + UserData.store.Id + 
                        "&index=" + type + "&level=" + level;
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
            	// UseItemLevel stores the server text as-is, in the same comma format as the other
            	// level strings.
            	UserData.store.UseItemLevel = json.info.ToString();
            	foreach(var b in btn.backpackItemBtnDict[type]){
            		b.InitRefresh();
            	}
            	Model.IO.tips2Manager.CreateTips2("上架成功", null);
            }else{
            	Model.IO.tips2Manager.CreateTips2("失败", null);
            }
            OnHidePanel();
        }
	}
}
