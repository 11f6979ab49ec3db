/*
 * Fills a ranking panel from a server response. InitPanel must run first, because it finds the
 * scroll content that Rank later fills and wires the back button. OnRank then starts a coroutine
 * that requests the rank list and adds one RankBtn row under Content for each entry.
 */
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using DG.Tweening;


/// <summary>
/// 农场排行界面
/// </summary>
public partial class RankingPanel : MonoBehaviour
{

    /// <summary>
    /// 初始化面板
    /// </summary>
    public void InitPanel()
    {
        //  scrollview
        Content = Hotfix.GameUtil.GetChildGameObject(this.gameObject, "Scroll View", "Viewport", "Content");
        backbtn = Hotfix.GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "BackBtn");
        backbtn.onClick.AddListener(OnHidePanel);
    }

    #region 调用 金币排行
    public void OnRank()
    {
        StartCoroutine(Rank());
    }
    public IEnumerator Rank()
    {
        string url = System.Uri.EscapeUriString(Model.Util.game + "/rank");
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);

        // Waits for the request to finish; on a network or HTTP error the error is only logged and
        // no rows are added.
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            var result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            // Rows are built only for a success code; info is turned back into text and parsed as
            // a GoldRank array.
            if (result.code == (int)StatusType.success)
            {
                var ranking = JsonConvert.DeserializeObject<GoldRank[]>(result.info.ToString());
                for (int i = 0; i < ranking.Length; i++)
                {
                    RankBtn rankbtn = Hotfix.GameUtil.AddComponent<RankBtn>(Model.IO.assetManager.LoadGameObject("RankBtn", false, Content.transform
                        , true, AssetType.UI, AssetType.UI_PREFAB));
                    // Passes the zero-based array index, so the first entry gets 0.
                    rankbtn.InitBtn(ranking[i], i);
                }
            }
        }
    }
    #endregion

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.RankingPanel);
    }

}
