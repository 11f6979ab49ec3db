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


public class StoreShelfItemBtn : MonoBehaviour
{
    public DeliveryItem deliveryItem;
    public UserItem data;
    public Image iconImage;
    public Text nameText;
    public Text infoText;
    public Button addBtn;

    void Awake()
    {
        iconImage = GameUtil.GetChildComponent<Image>(gameObject, "Icon");
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "Name");
        infoText = GameUtil.GetChildComponent<Text>(gameObject, "Info");
        addBtn = GameUtil.GetChildComponent<Button>(gameObject, "AddBtn");
        addBtn.onClick.AddListener(OnAddBtn);
    }

    public void InitBtn(UserItem data)
    {
        this.data = data;
        deliveryItem = new DeliveryItem((Item)data.Item, data.Amount);
        nameText.text = ((Item)data.Item).Name;
        infoText.text = "单价: " + ((Item)data.Item).Price + "\n可够数量: 无限";
        GameUtil.SetBackground(((Item)data.Item).Img.ToString(), iconImage, AssetType.AssetBundleSprite, AssetType.StreamingSprite);
    }

    public void OnAddBtn()
    {
        StartCoroutine(UserBuy());
    }

    public IEnumerator UserBuy()
    {
        StoreShelfItemPanel storeShelfItemPanel = ((Info)panelManager.GetPanelInfo(PanelType.StoreShelfItemPanel)).container.GetComponent<StoreShelfItemPanel>();
        StoreCharacterBagPanel myStoreCharacterBagPanel = ((Info)panelManager.GetPanelInfo(PanelType.StoreCharacterBagPanel)).container.GetComponent<StoreCharacterBagPanel>();
        var url = Uri.EscapeUriString(Model.Util.game + "/userBuy?storeId=" + storeShelfItemPanel.storeData.Id + "&tarId=" + myStoreCharacterBagPanel.curBtn.data.Id + "&tarType=" + myStoreCharacterBagPanel.curBtn.data.Type + "&deliveryItems=" + JsonConvert.SerializeObject(new List<DeliveryItem>() { deliveryItem }));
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
                bool has = false;
                foreach (var item in myStoreCharacterBagPanel.storeCharacterBagItemBtnList)
                {
                    if (((Item)item.data.Item).Id == ((Item)data.Item).Id)
                    {
                        item.data.Amount += data.Amount;
                        item.Refresh();
                        has = true;
                    }
                }
                if (!has)
                {
                    UserItem userItem = new UserItem(int.Parse(response.info.ToString()), new Item(((Item)data.Item).Id, ((Item)data.Item).Name, ((Item)data.Item).BigType, ((Item)data.Item).MainType, ((Item)data.Item).Price, ((Item)data.Item).Img, ((Item)data.Item).Des), data.Amount, data.Price);
                    StoreCharacterBagItemBtn itemBtn = assetManager.LoadGameObject("StoreCharacterBagItemBtn", false, myStoreCharacterBagPanel.Content2.transform, true, AssetType.AssetBundle, AssetType.Streaming).AddComponent<StoreCharacterBagItemBtn>();
                    itemBtn.InitBtn(userItem, false);
                    myStoreCharacterBagPanel.storeCharacterBagItemBtnList.Add(itemBtn);
                    List<UserItem> userItems = myStoreCharacterBagPanel.curBtn.data.UserItems != null ? new List<UserItem>((UserItem[])myStoreCharacterBagPanel.curBtn.data.UserItems) : new List<UserItem>();
                    userItems.Add(userItem);
                    myStoreCharacterBagPanel.curBtn.data.UserItems = userItems.ToArray();
                }

            }

        }
    }
}
