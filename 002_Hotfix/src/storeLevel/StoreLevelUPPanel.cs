/*
 * Upgrades the player's current store. Awake wires the back and upgrade buttons and freezes camera
 * movement until the panel closes. StoreLevelUp fetches the current store and asks the server to
 * level up UserData.store. On success it fetches the store again and rebuilds its model at the
 * same position from UserData.store. It then deducts the cost returned in info from gold and
 * closes the panel. A failure code shows info in a tips window.
 */
using System;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;
using UnityEngine.Networking;
using Model;
using IO = Hotfix.IO;
using GameUtil = Hotfix.GameUtil;

public class StoreLevelUPPanel : MonoBehaviour
{
    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button backBtn;
    /// <summary>
    /// 升级按钮
    /// </summary>
    public Button upBtn;


    private void Awake()
    {
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        upBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UPBtn");
        backBtn.onClick.AddListener(OnHidePanel);
        upBtn.onClick.AddListener(OnUPBtn);
        Camera.main.gameObject.GetComponent<CameraMove>().isMove = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// 初始化面板
    /// </summary>
    public void InitPanel()
    {

    }

    /// <summary>
    /// 升级点击
    /// </summary>
    public void OnUPBtn()
    {
        StartCoroutine(StoreLevelUp());
    }

    public IEnumerator StoreLevelUp()
    {
        yield return Util.GetStoreById<StoreLevelUPPanel>(this, IO.storeManager.curmodel.data.Id);
        // The fetch above uses curmodel's Id, while the upgrade request uses UserData.store.Id.
        var url = Util.game + "/storeLevelUp" + "?" +
          "storeId=" + UserData.store.Id;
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
                var panel = IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>();
                // The store is fetched again, and this is awaited before the model is rebuilt from
                // UserData.store.
                yield return StartCoroutine(Util.GetStoreById<StoreLevelUPPanel>(this, IO.storeManager.curmodel.data.Id));
                // The position is saved before DestroyStore so that the new model takes the old
                // one's place.
                var pos = IO.storeManager.curmodel.transform.position;
                IO.storeManager.DestroyStore(IO.storeManager.curmodel.data.Slot);
                var model = IO.storeManager.CreateStore(UserData.store, pos);
                IO.storeManager.curmodel = model;
                // info holds the cost as text; for example, "500" takes 500 gold.
                UserData.user.Gold -= int.Parse(result.info.ToString());
                OnHidePanel();
            }
            else
            {
                Model.IO.tipswindowManager.CreateTipsWindow("升级失败", result.info.ToString(), "确认", "取消");
            }
        }
    }

    private void OnHidePanel()
    {
        // Restores the camera movement frozen in Awake.
        Camera.main.gameObject.GetComponent<CameraMove>().isMove = true;
        IO.panelManager.ClearPanel(PanelType.StoreLevelUPPanel);
    }
}
