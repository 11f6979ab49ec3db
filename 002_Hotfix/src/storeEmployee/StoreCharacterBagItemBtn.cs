/*
 * One item row in the character bag panel, showing the item's name and amount. Clicking it unloads
 * the item from the selected character into the player's store through the unload endpoint. On
 * success the item is added to UserData.userItemDict, ShelfPanel refreshes and the row destroys
 * itself. When the selected bag belongs to a store, a tips window reports that stores cannot
 * unload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Model;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using IO = Hotfix.IO;
using GameUtil = Hotfix.GameUtil;

public class StoreCharacterBagItemBtn : MonoBehaviour
{
    /// <summary>
    /// 数据
    /// </summary>
    public UserItem data;
    /// <summary>
    /// 名字
    /// </summary> 
    public Text nameText;
	/// <summary>
    /// 数量
    /// </summary> 
    public Text amountText;
    /// <summary>
    /// 归属店铺
    /// </summary>
    public bool myStore;

    private void Awake()
    {
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "Name");
		amountText = GameUtil.GetChildComponent<Text>(gameObject, "Amount");
		GameUtil.GetComponent<Button>(gameObject).onClick.AddListener(UnloadBtn);
    }

    /// <summary>
    /// 初始化按钮
    /// </summary>
    public void InitBtn(UserItem data,bool myStore)
    {
        this.data = data;
        this.myStore = myStore;
        nameText.text = data.Item.Name;
		amountText.text = data.Amount.ToString();
    }

    /// <summary>
    /// 卸货按钮
    /// </summary>
    public void UnloadBtn()
    {
        StartCoroutine(Unload());
    }

    public IEnumerator Unload()
    {
        var panel = IO.panelManager.GetPanelInfo(PanelType.StoreCharacterBagPanel).container.GetComponent<StoreCharacterBagPanel>();
        // Type false means a character bag; the request then carries the character id, this item's
        // id and the player's store id.
        if(!panel.curBtn.data.Type)
		{
			var url = Util.game + "/unload" + "?" +
			"ucid=" + panel.curBtn.data.Id + "&" + 
			"uiid=" + data.Id + "&" +
			"storeId=" + UserData.store.Id;
			url = Uri.EscapeUriString(url);
			UnityWebRequest webrequest = UnityWebRequest.Get(url);
			yield return webrequest.SendWebRequest();
			if (webrequest.isNetworkError || webrequest.isHttpError)
			{
				Debug.Log(webrequest.error);
			}
			else
			{
				string json = webrequest.downloadHandler.text;
				var result = JsonConvert.DeserializeObject<JsonResult>(json);
				if (result.code == (int)StatusType.success)
				{
					// Dictionary.Add throws if data.Id is already a key, so the item id must not
					// already be in userItemDict.
					UserData.userItemDict.Add(data.Id,data); 
					IO.panelManager.GetPanelInfo(PanelType.ShelfPanel).container.GetComponent<ShelfPanel>().InitRefresh();
					// The row removes itself only after the dictionary and ShelfPanel have been
					// updated.
					Destroy(this.gameObject);
				}
			}
		}
		else
		{
			Model.IO.tipswindowManager.CreateTipsWindow("错误","店铺无法卸货","确认","取消");
		}
    }

	/// <summary>
	/// 刷新数量
	/// </summary>
	public void Refresh()
	{
		// StoreShelfItemBtn calls this after raising data.Amount, so the text follows the shared
		// UserItem.
		amountText.text = data.Amount.ToString();
	}
}
