/*
 * Shows a shelf-unlock dialog for one shelf type and level, then runs a two-step server exchange.
 * unlockShelf calls the unlock endpoint. On success it subtracts the shelf price from gold,
 * refreshes the main panel and the button, and then waits for UseShelf, which asks the server to
 * put that shelf level into use. UseShelf refreshes every button of the same type and the store
 * view, and moves the guide from step 2 to step 3. Both coroutines read the type, level and button
 * that InitPanel stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Hotfix;
using Model;
using Newtonsoft.Json;

public partial class UnLockPanel : MonoBehaviour
{
    public void InitPanel(int type, int level, DecorateItemBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;

        // Level is 1-based, so level 1 reads index 0 of the list for this type.
        nameText.text = UserData.shelfDict[UserData.store.BigType][type][level - 1].Name;
        goldText.text = "解锁 " + UserData.shelfDict[UserData.store.BigType][type][level - 1].Price;
        infoText.text = "售价 " + UserData.shelfDict[UserData.store.BigType][type][level - 1].Price;
        GameUtil.SetBackground(UserData.shelfDict[UserData.store.BigType][type][level - 1].BigType
                + "/" + UserData.shelfDict[UserData.store.BigType][type][level - 1].Img,
                icon, AssetType.DECORATE);
    }

    public IEnumerator unlockShelf()
    {

        var url = System.Uri.EscapeUriString(Util.game + "/unlockShelf?storeId=" + UserData.store.Id + "&unlockIndex="
            + type + "&bigType=" + UserData.store.BigType);

        using UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();

        // On a network or HTTP failure, the error is only logged and the panel is not hidden.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jr = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

            if (jr.code == (int)StatusType.success)
            {
                UserData.user.Gold -= UserData.shelfDict[UserData.store.BigType][type][level - 1].Price;
                Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();

                UserData.store.UnlockLevel = jr.info.ToString();
                btn.InitRefresh();
                Model.IO.tips2Manager.CreateTips2("解锁成功");
                // Yielding here makes the panel wait for UseShelf to finish before OnHidePanel
                // runs.
                yield return StartCoroutine(UseShelf());
            }
            else
            {
                Model.IO.tips2Manager.CreateTips2("解锁失败");
            }
            OnHidePanel();
        }
    }

    
    public IEnumerator UseShelf()
    {

        var url = System.Uri.EscapeUriString(Util.game + "/useShelf?storeId=" + UserData.store.Id + "&index="
            + type + "&level=" + level + "&bigType=" + UserData.store.BigType);

        using UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();

        // Failures here are logged without showing a tip.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jr = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);

            if (jr.code == (int)StatusType.success)
            {
                UserData.store.UseLevel = jr.info.ToString();
                // Refreshes all buttons listed under this type in the parent's dictionary, so the
                // newly used level and the others of that type update together.
                foreach (var item in btn.btn.decorateItemBtnDict[type])
                {
                    item.InitRefresh();
                }
                Hotfix.IO.panelManager.OpenPanel(PanelType.MainPanel).container.GetComponent<MainPanel>().InitStoreRefresh();

                // Only at guide step 2 does this advance to step 3; the user data is saved and the
                // main panel restarts the guide.
                if (UserData.guideId == 2)
                {
                    UserData.guideId = 3;
                    Hotfix.IO.gamedataManager.SaveUserData("user");
                    Hotfix.IO.panelManager.OpenPanel(PanelType.MainPanel).container.GetComponent<MainPanel>().StartGuide();
                }
            }
            else
            {
                Model.IO.tips2Manager.CreateTips2("使用失败");
            }
        }
    }
}
