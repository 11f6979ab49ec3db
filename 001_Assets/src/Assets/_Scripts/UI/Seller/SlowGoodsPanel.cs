/*
 * Asks the game server for the store's slow-selling category and shows it as text. Awake caches
 * the back button, labels and scroll content, wires the back button and starts the DeadStock
 * request at once, so the text fills in when the response arrives.
 */
using Hotfix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SlowGoodsPanel : MonoBehaviour
{
    public Button backbtn;
    public Text titletext;
    public Text infotext;
    public GameObject Content;

    void Awake()
    {
        InitPanel();
    }
    //初始化面板
    public void InitPanel()
    {
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        titletext = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Title");
        infotext = GameUtil.GetChildComponent<Text>(gameObject, "Info");
        Content = GameUtil.GetChildGameObject(gameObject, "ScrollView", "Viewport", "Content");
        backbtn.onClick.AddListener(OnHidePanel);
        StartCoroutine(DeadStock());
    }

    //获取滞销类型
    public IEnumerator DeadStock()
    {
        string url = System.Uri.EscapeUriString(Model.Util.game + "/deadStock?storeId=" + UserData.store.Id);
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();

        // On a network or HTTP error the failure is only logged, and infotext keeps its prefab
        // text.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonResult = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            // A non-success code also leaves the text untouched.
            if (jsonResult.code == (int)StatusType.success)
            {
                // info must be an integer string or int.Parse throws; values 1–6 pick a category
                // label, and any other value leaves infotext unchanged.
                switch (int.Parse(jsonResult.info.ToString()))
                {
                    case 1:
                        infotext.text = "滞销类型\n体育";
                        break;
                    case 2:
                        infotext.text = "滞销类型\n儿童";
                        break;
                    case 3:
                        infotext.text = "滞销类型\n家居";
                        break;
                    case 4:
                        infotext.text = "滞销类型\n服装";
                        break;
                    case 5:
                        infotext.text = "滞销类型\n电子";
                        break;
                    case 6:
                        infotext.text = "滞销类型\n箱包";
                        break;
                }
            }
        }
    }

    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.SlowGoodsPanel);
    }
}
