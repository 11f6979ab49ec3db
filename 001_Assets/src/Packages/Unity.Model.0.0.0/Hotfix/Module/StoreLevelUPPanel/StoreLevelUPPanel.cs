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

public class StoreLevelUPPanel : MonoBehaviour
{
    public Button backBtn;
    public Button upBtn;
    void Awake()
    {
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        upBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UPBtn");
        backBtn.onClick.AddListener(OnHidePanel);
        upBtn.onClick.AddListener(OnUPBtn);
        Camera.main.gameObject.GetComponent<CameraMove>().isMove = false;
    }

    void Start()
    {

    }

    public void InitPanel()
    {

    }
    public void OnUPBtn()
    {
        StartCoroutine(StoreLevelUp());
    }
    public IEnumerator StoreLevelUp()
    {
        yield return Model.Util.GetStoreById<StoreLevelUPPanel>(this, storeManager.curmodel.data.Id);
        var url = Uri.EscapeUriString(Model.Util.game + "/storeLevelUp?storeId=" + UserData.store.Id);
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
                MainPanel mainPanel = ((Info)panelManager.GetPanelInfo(PanelType.MainPanel)).container.GetComponent<MainPanel>();
                yield return StartCoroutine(Model.Util.GetStoreById<StoreLevelUPPanel>(this, storeManager.curmodel.data.Id));
                Vector3 tmpvec = storeManager.curmodel.transform.position;
                storeManager.DestroyStore(storeManager.curmodel.data.Slot);
                StoreModel storeModel = storeManager.CreateStore(UserData.store, tmpvec);
                storeManager.curmodel = storeModel;
                UserData.user.Gold -= int.Parse(response.info.ToString());
                OnHidePanel();
            }
            else
            {
                tipswindowManager.CreateTipsWindow("升级失败", response.info.ToString(), "确认", "取消", null);
            }
        }
    }
    void OnHidePanel()
    {
        Camera.main.gameObject.GetComponent<CameraMove>().isMove = true;
        panelManager.ClearPanel(PanelType.StoreLevelUPPanel);
    }
}
