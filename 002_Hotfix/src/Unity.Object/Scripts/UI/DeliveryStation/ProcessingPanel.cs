/*
 * Fetches the Processing entries from the processingList endpoint and adds one ProcessingBtn row
 * per entry under the scroll view content. Awake finds the back button and content and starts
 * ProcessingList at once. The list therefore depends on no field set by a caller.
 */
using DG.Tweening;
using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ProcessingPanel : MonoBehaviour
{
    public Button backbtn;

    public GameObject content;

    void Awake()
    {
        InitPanel();
    }
    void Start()
    {

    }


    void Update()
    {

    }

    private void InitPanel()
    {
        //initUI
        backbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "BackBtn");
        content = GameUtil.GetChildGameObject(this.gameObject, "Scroll View", "Viewport", "Content");
        //AddListener
        backbtn.onClick.AddListener(OnHidePanel);

        StartCoroutine(ProcessingList());

    }
    public IEnumerator ProcessingList()
    {
        //Uri.EscapeUriString方法 不会转义保留字符，因此当Uri需要指明保留字符和非法字符时，要使用开一个Uri重载
        string url = Uri.EscapeUriString(Util.game + "/processingList?x=39.898193&y=116.586023&range="+18);

        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                if (result.info == null) yield break;
                Processing[] processings = JsonConvert.DeserializeObject<Processing[]>(result.info.ToString());
                foreach (Processing data in processings)
                {
                    ProcessingBtn btn = GameUtil.AddComponent<ProcessingBtn>(Model.IO.assetManager.LoadGameObject("ProcessingBtn", true, content.transform, true, AssetType.Data, AssetType.Filse));
                    btn.InitBtn(data);
                }

            }
        }
    }


    private void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.ProcessingPanel);

    }
}
