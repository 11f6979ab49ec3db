/*
 * Shows the bags tied to the building selected in MainPanel: Content1 gets one title button per
 * bag, and Content2 lists the items of the chosen bag. InitPanel records whether the owner opened
 * the panel, copies buildingId from MainPanel and starts ViewBag. ViewBag fetches the bags, parses
 * their nested item JSON and selects the first available bag. ShowUserItem rebuilds Content2 and
 * storeCharacterBagItemBtnList for a given title button. Item buttons and StoreShelfItemBtn read
 * curBtn and that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Model;
using Newtonsoft.Json;
using UnityEngine.Networking;
using IO = Hotfix.IO;
using GameUtil = Hotfix.GameUtil;

public class StoreCharacterBagPanel : MonoBehaviour
{
    /// <summary>
    /// 物品子按钮集合
    /// </summary>
    public List<StoreCharacterBagItemBtn> storeCharacterBagItemBtnList;
    /// <summary>
    /// 建筑Id
    /// </summary> 
    public int buildingId;
    #region 子节点
    /// <summary>
    /// 三字按钮节点
    /// </summary> 
    public GameObject Content1;
    /// <summary>
    /// 子按钮节点
    /// </summary> 
    public GameObject Content2;
    #endregion
    /// <summary>
    /// 当前选择的按钮
    /// </summary>
    public StoreCharacterBagTitleBtn curBtn;
    /// <summary>
    /// 是否是拥有者打开的
    /// </summary>
    public bool myStore;

    public void InitPanel(bool myStore)
    {
        this.myStore = myStore;
        var panel = IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>();
        // buildingId is copied once, so later changes in MainPanel do not reach this panel.
        buildingId = panel.buildingId;
        StartCoroutine(ViewBag());
    }

    private void Awake()
    {
		storeCharacterBagItemBtnList = new List<StoreCharacterBagItemBtn>();
        Content1 = GameUtil.GetChildGameObject(gameObject, "BG","Scroll View1","Viewport","Content");
		Content2 = GameUtil.GetChildGameObject(gameObject, "BG","Scroll View2","Viewport","Content");
    }

    public IEnumerator ViewBag()
    {
        var url = Util.game + "/viewBag" + "?" +
        "buildingId=" + buildingId + "&" +
		"storeId=" + (myStore ? UserData.store.Id : -1);
        url = Uri.EscapeUriString(url);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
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
                var data = JsonConvert.DeserializeObject<ViewBag[]>(result.info.ToString());
				foreach(var item in data)
				{
					// UserItems and each Item arrive as raw JSON tokens inside each ViewBag, so
					// they are parsed in two more steps; a null UserItems stays null.
					if(item.UserItems != null)
					{
						item.UserItems = JsonConvert.DeserializeObject<UserItem[]>(item.UserItems.ToString());
                        foreach(UserItem i in item.UserItems)
                        {
                            i.Item = JsonConvert.DeserializeObject<Item>(i.Item.ToString());
                        }
					}
					
				}
				foreach(var item in data)
				{
					var btn = Model.IO.assetManager.LoadGameObject("StoreCharacterBagTitleBtn",false,Content1.transform,true,AssetType.Prefab,AssetType.GameObject).AddComponent<StoreCharacterBagTitleBtn>();
					btn.InitBtn(item);
					// The first bag with Ok true becomes current and is shown; bags with Ok false
					// get a non-interactable button. If no bag is Ok, curBtn stays null.
					if(curBtn == null && item.Ok)
					{
						ShowUserItem(btn);
						curBtn = btn;
					}
					else
					{
						if(!item.Ok)
						{
							btn.GetComponent<Button>().interactable = false;
						}
					}
				}
            }
        }
    }

    public void ShowUserItem(StoreCharacterBagTitleBtn btn)
    {
        foreach (Transform t in Content2.transform)
        {
            Destroy(t.gameObject);
        }
		// Destroy takes effect at the end of the frame, but the list is cleared now so that it
		// holds only the new rows.
		storeCharacterBagItemBtnList.Clear();
        if (btn.data.UserItems != null)
        {
            foreach (UserItem i in btn.data.UserItems)
            {
                var bagItemBtn = Model.IO.assetManager.LoadGameObject("StoreCharacterBagItemBtn", false, Content2.transform, true, AssetType.Prefab, AssetType.GameObject).AddComponent<StoreCharacterBagItemBtn>();
				bagItemBtn.InitBtn(i,myStore);
				storeCharacterBagItemBtnList.Add(bagItemBtn);
            }
            
        }
		// curBtn is set after the rows are built; ViewBag sets it again to the same button.
		curBtn = btn;
    }

}
