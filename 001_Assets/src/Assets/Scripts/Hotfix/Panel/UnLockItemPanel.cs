/*
 * Fills an item-unlock dialog from the catalog entry for the store's big type, then asks the game
 * server to unlock that item and applies the reply locally. InitPanel stores the type, level and
 * backpack button, and UnlockItem later reads them, so InitPanel must run before the coroutine
 * starts. On success the user's gold drops by the unlock price, the main panel and the button
 * refresh, and the selling panel opens for the same item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Model;
using Newtonsoft.Json;
using Hotfix;

public partial class UnLockItemPanel : MonoBehaviour
{
    public void InitPanel(int type, int level, BackpackItemBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;

        // Level is 1-based, so level 1 reads index 0 of the list for this type.
        nameText.text = UserData.itemDict[UserData.store.BigType][type][level - 1].Name;
        goldText.text = "解锁 " + UserData.itemDict[UserData.store.BigType][type][level - 1].UnlockPrice;
        // The red notice is added only when the store level is below the item's OpenLevel;
        // otherwise an empty string is appended.
        infoText.text = "解锁价格 " + UserData.itemDict[UserData.store.BigType][type][level - 1].UnlockPrice + "\n" +
                    (UserData.store.Level >= UserData.itemDict[UserData.store.BigType][type][level - 1].OpenLevel ? "" : "<color=red>(需要店铺达到 " + UserData.itemDict[UserData.store.BigType][type][level - 1].OpenLevel + "级)</color>");
        GameUtil.SetBackground(UserData.itemDict[UserData.store.BigType][type][level - 1].BigType
                + "/" + UserData.itemDict[UserData.store.BigType][type][level - 1].Img,
                icon, AssetType.ITEM);
    }

    public IEnumerator UnlockItem()
    {

        var url = System.Uri.EscapeUriString(Util.game + "/unlockItem?storeId=" + UserData.store.Id + "&unlockIndex="
            + type + "&bigType=" + UserData.store.BigType);

        using UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();

        // On a transport or HTTP error, only the error is logged, and the panel stays open.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jr = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

            if (jr.code == (int)StatusType.success)
            {
                UserData.user.Gold -= UserData.itemDict[UserData.store.BigType][type][level - 1].UnlockPrice;
                Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();

                // The server's info value replaces the stored unlock state as a string.
                UserData.store.UnlockItemLevel = jr.info.ToString();
                btn.InitRefresh();
                Model.IO.tips2Manager.CreateTips2("解锁成功");
                Hotfix.IO.panelManager.OpenPanel(PanelType.SellingPanel).container.GetComponent<SellingPanel>().InitPanel(type, level, btn.btn);
            }
            else
            {
                // Any non-success code is reported as a lack of money.
                Model.IO.tips2Manager.CreateTips2("钱不够了");
            }
            OnHidePanel();
        }
    }
}
