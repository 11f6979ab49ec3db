/*
 * Lists the deliveries open to the current user for one character. On start it first asks the
 * server to send that character home, copies the returned state and route onto the local
 * ProcesserCharacter and moves it. Only after that succeeds does it fetch the delivery list and
 * build one DeliveryListBtn per delivery under the scroll content. A network error or non-success
 * code ends the chain, with at most a log line.
 */
using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using TencentMap.CoordinateSystem;
using IO = Hotfix.IO;
public class DeliveryListPanel : MonoBehaviour
{

    public GameObject Content;

    /// <summary>
    /// Must be set through InitPanel(UserCharacter) before Start runs, since GoHome reads its Id;
    /// DeliveryListBtn also reads it when dispatching.
    /// </summary>
    public UserCharacter userCharacter = null;
    public Button backBtn;

    private void Start()
    {
        Content = GameUtil.GetChildGameObject(this.gameObject, "BG", "Scroll View", "Viewport", "Content");
        backBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "BackBtn");
        InitPanel();
        backBtn.onClick.AddListener(HidePanel);
    }

    public void InitPanel()
    {
        StartCoroutine(GoHome());
    }

    /// <summary>
    /// Only stores the character; it sends no request.
    /// </summary>
    public void InitPanel(UserCharacter userCharacter)
    {
        this.userCharacter = userCharacter;
    }

    public void HidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.DeliveryListPanel);
    }

    public IEnumerator GoHome()
    {
        // Character Id 3 gives .../goHome?ucid=3.
        string url = Uri.EscapeUriString(Util.game + "/goHome?ucid=" + userCharacter.Id);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonresult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (jsonresult.code == (int)StatusType.success)
            {
                UserCharacter userCharacterobj = JsonConvert.DeserializeObject<UserCharacter>(jsonresult.info.ToString());
                // The first deserialization leaves nested objects as JSON values, so Character is
                // turned back into text and parsed again into its own type.
                userCharacterobj.Character = JsonConvert.DeserializeObject<Character>(userCharacterobj.Character.ToString());
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.State = userCharacterobj.State;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.StartTime = userCharacterobj.StartTime;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.EndTime = userCharacterobj.EndTime;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.FromType = userCharacterobj.FromType;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.FromId = userCharacterobj.FromId;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.FromName = userCharacterobj.FromName;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.FromX = userCharacterobj.FromX;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.FromY = userCharacterobj.FromY;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.ToType = userCharacterobj.ToType;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.ToId = userCharacterobj.ToId;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.ToName = userCharacterobj.ToName;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.ToX = userCharacterobj.ToX;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).userdata.ToY = userCharacterobj.ToY;
                IO.playercharacterManager.GetProcesserCharacter(userCharacterobj.Id).Move(new Coordinate(userCharacterobj.ToX, userCharacterobj.ToY));//更新位置
                StartCoroutine(DeliveryList());
            }
        }
    }

    public IEnumerator DeliveryList()
    {
        // Deliveries are requested by the logged-in user's Id, not by the character's.
        string url = Uri.EscapeUriString(Util.game + "/deliveryList?userId=" + UserData.user.Id);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonresult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (jsonresult.code == (int)StatusType.success)
            {
                Delivery[] deliveries = JsonConvert.DeserializeObject<Delivery[]>(jsonresult.info.ToString());
                foreach (var it in deliveries)
                {
                    // Each delivery's DeliveryItems, and inside each item its Delivery and Item,
                    // arrive as nested JSON and are parsed a second time into typed objects.
                    it.DeliveryItems = JsonConvert.DeserializeObject<DeliveryItem[]>(it.DeliveryItems.ToString());
                    foreach (var it2 in (DeliveryItem[])it.DeliveryItems)
                    {
                        it2.Delivery = JsonConvert.DeserializeObject<Delivery>(it2.Delivery.ToString());
                        it2.Item = JsonConvert.DeserializeObject<Item>(it2.Item.ToString());
                    }
                }
                // One button per delivery, in server order; an empty array adds none, and buttons
                // already under Content are not removed here.
                for (int i = 0; i < deliveries.Length; i++)
                {
                    DeliveryListBtn btn = GameUtil.AddComponent<DeliveryListBtn>(Model.IO.assetManager.LoadGameObject("DeliveryListBtn", false, Content.transform));
                    btn.InitBtn(deliveries[i]);
                }
            }

        }
    }
}
