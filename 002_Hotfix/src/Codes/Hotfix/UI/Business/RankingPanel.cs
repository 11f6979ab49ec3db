using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 排行列表
/// </summary>
public class RankingPanel : MonoBehaviour
{
    public Button backbtn;
    public GameObject Content;

    private void Awake()
    {
        InitPanel();
    }

    private void Start()
    {
        OnRank();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 初始化区域
    /// </summary>
    public void InitPanel()
    {
        Content = GameUtil.GetChildGameObject(gameObject, new string[] { "Scroll View", "Viewport", "Content" });
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        backbtn.onClick.AddListener(OnHidePanel);
    }

    public void OnRank()
    {
        StartCoroutine(Rank());
    }

    public IEnumerator Rank()
    {
        string url = Uri.EscapeUriString(Util.game + "/rank");
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == 1)
            {
                GoldRank[] datas = JsonConvert.DeserializeObject<GoldRank[]>(result.info.ToString());
                for (int i = 0; i < datas.Length; i++)
                {
                    RankBtn btn = GameUtil.AddComponent<RankBtn>(Model.IO.assetManager.LoadGameObject("RankBtn", false, Content.transform, true, AssetType.Prefab, AssetType.SubAB));
                    btn.InitBtn(datas[i], i);
                }
            }
        }
    }

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.RankingPanel);
    }
}
