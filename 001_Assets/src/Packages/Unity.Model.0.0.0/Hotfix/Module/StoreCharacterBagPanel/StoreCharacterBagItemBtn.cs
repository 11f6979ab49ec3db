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


public class StoreCharacterBagItemBtn : MonoBehaviour
{
    public Text nameText;
    public Text amountText;
    public UserItem data;
    public bool myStore;
    void Awake()
    {
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "Name");
        amountText = GameUtil.GetChildComponent<Text>(gameObject, "Amount");
        GameUtil.GetComponent<Button>(gameObject).onClick.AddListener(UnloadBtn);
    }

    public void InitBtn(UserItem data, bool myStore)
    {
        this.data = data;
        this.myStore = myStore;
        nameText.text = ((Item)data.Item).Name;
        amountText.text = data.Amount.ToString();
    }

    public void UnloadBtn()
    {
        StartCoroutine(Unload());
    }

    public IEnumerator Unload()
    {

        StoreCharacterBagPanel storeCharacterBagPanel = ((Info)panelManager.GetPanelInfo(PanelType.StoreCharacterBagPanel)).container.GetComponent<StoreCharacterBagPanel>();
        if (!storeCharacterBagPanel.curBtn.data.Type)
        {
            var url = Uri.EscapeUriString(Model.Util.game + "/unload?ucid=" + storeCharacterBagPanel.curBtn.data.Id + "&uiid=" + data.Id + "&storeId=" + UserData.store.Id);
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
                    UserData.userItemDict.Add(data.Id, data);
                    ((Info)panelManager.GetPanelInfo(PanelType.ShelfPanel)).container.GetComponent<ShelfPanel>().InitRefresh();
                    Destroy(gameObject);
                }
            }
        }
        else
        {
            tipswindowManager.CreateTipsWindow("错误", "店铺无法卸货", "确认", "取消", null);
        }

    }

    public void Refresh()
    {
        amountText.text = data.Amount.ToString();
    }
}
