using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Hotfix;
using Fantasy;
using Fantasy.Map;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using static Hotfix.IO;
using static Model.IO;

public class StoreCharacterBagPanel : MonoBehaviour
{
    public List<StoreCharacterBagItemBtn> storeCharacterBagItemBtnList;
    public int buildingId;
    public GameObject Content1;
    public GameObject Content2;
    public StoreCharacterBagTitleBtn curBtn;
    public bool myStore;
    public void InitPanel(bool myStore)
    {
        this.myStore = myStore;
        MainPanel mainPanel = ((Info)panelManager.GetPanelInfo(PanelType.MainPanel)).container.GetComponent<MainPanel>();
        buildingId = mainPanel.buildingId;
        StartCoroutine(ViewBag());
    }
    void Awake()
    {
        storeCharacterBagItemBtnList = new List<StoreCharacterBagItemBtn>();
        Content1 = GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View1", "Viewport", "Content");
        Content2 = GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View2", "Viewport", "Content");
    }

    public IEnumerator ViewBag()
    {
        var url = Uri.EscapeUriString(Model.Util.game + "/viewBag?buildingId=" + buildingId + "&storeId=" + (myStore ? UserData.store.Id : -1));
        var webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            var response = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (response.code == 1)
            {
                ViewBag[] viewBags = JsonConvert.DeserializeObject<ViewBag[]>(response.info.ToString());
                foreach (var item in viewBags)
                {
                    if (item.UserItems != null)
                    {
                        item.UserItems = JsonConvert.DeserializeObject<UserItem[]>(item.UserItems.ToString());
                        foreach (UserItem userItem in (UserItem[])item.UserItems)
                        {
                            userItem.Item = JsonConvert.DeserializeObject<Item>(userItem.Item.ToString());
                        }
                    }
                }
                foreach (var item in viewBags)
                {
                    StoreCharacterBagTitleBtn btn = assetManager.LoadGameObject("StoreCharacterBagTitleBtn", false, Content1.transform, true, AssetType.AssetBundle, AssetType.Streaming).AddComponent<StoreCharacterBagTitleBtn>();
                    btn.InitBtn(item);
                    if (curBtn == null && item.Ok)
                    {
                        ShowUserItem(btn);
                        curBtn = btn;
                    }
                    else if (!item.Ok)
                    {
                        btn.GetComponent<Button>().interactable = false;
                    }
                }
            }
        }
    }

    public void ShowUserItem(StoreCharacterBagTitleBtn btn)
    {
        foreach (Transform transform in Content2.transform)
        {
            Destroy(transform.gameObject);
        }
        storeCharacterBagItemBtnList.Clear();
        if (btn.data.UserItems != null)
        {
            foreach (UserItem userItem in (UserItem[])btn.data.UserItems)
            {
                StoreCharacterBagItemBtn itemBtn = assetManager.LoadGameObject("StoreCharacterBagItemBtn", false, Content2.transform, true, AssetType.AssetBundle, AssetType.Streaming).AddComponent<StoreCharacterBagItemBtn>();
                itemBtn.InitBtn(userItem, myStore);
                storeCharacterBagItemBtnList.Add(itemBtn);
            }
        }
        curBtn = btn;
    }
}
