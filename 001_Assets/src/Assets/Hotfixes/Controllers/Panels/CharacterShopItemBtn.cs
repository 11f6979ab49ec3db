using Hotfix;
using Model;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using static Hotfix.IO;

public class CharacterShopItemBtn : MonoBehaviour
{
    public Character data;
    public Image iconimage;
    public Image bgimage;
    public Text nametext;
    public Text recruitmentfeestext;
    public Button buybtn;
    void Awake()
    {
        InitBtn();
    }
    public void InitBtn()
    {
        bgimage = GameUtil.GetChildComponent<Image>(this.gameObject, "BG");
        nametext = GameUtil.GetChildComponent<Text>(this.gameObject, "Name");
        recruitmentfeestext = GameUtil.GetChildComponent<Text>(this.gameObject, "RecruitmentFees");
        buybtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BuyBtn");
        iconimage = GameUtil.GetChildComponent<Image>(this.gameObject, "Icon");
        buybtn.onClick.AddListener(OnBuyBtn);
    }
    public void InitBtn(Character data)
    {
        this.data = data;
        InitRefresh();
    }
    public void InitRefresh()
    {
        GameUtil.SetBackground(data.Img.ToString(), iconimage, AssetType.Sprite, AssetType.CharacterIcon);
        recruitmentfeestext.text = "￥<size=24><color=#4889E2>" + data.Price + "/月</color></size>";
        nametext.text = data.Name;
    }
    public void OnBuyBtn()
    {
        StartCoroutine(BuyCharacter());
    }

    public IEnumerator BuyCharacter()
    {
        var url = Util.game + "/characterBuy?" + "characterId=" + data.Id + "&amount=1&storeId=" + UserData.store.Id;
        string uri = System.Uri.EscapeUriString(url);
        var webrequest = UnityWebRequest.Get(uri);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == 1)
            {
                UserData.user.Gold -= data.Price;
                panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();
                var result = panelManager.GetPanelInfo(PanelType.CharacterShopPanel);
                var result1 = result.container.GetComponent<CharacterShopPanel>();
                result1.InitRefresh();
                result1.charactershopitems.Remove(this);
                GameUtil.SafeDestroy(gameObject);
            }
        }
    }
}
