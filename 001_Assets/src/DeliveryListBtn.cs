/*
 * Represents one delivery in the delivery list, with a deliver button that asks the game server to
 * dispatch the list panel's character to that delivery. On a success reply the list panel is
 * closed, the server's copy of the character's route and timing is written onto the local
 * ProcesserCharacter, and that character is moved to the new destination.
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
using static UnityEngine.EventSystems.EventTrigger;
using IO = Hotfix.IO;

public class DeliveryListBtn : MonoBehaviour
{
    public Delivery data;
    public Button deliverBtn;
    private void Awake()
    {
        deliverBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "DeliverBtn");
        deliverBtn.onClick.AddListener(OnDeliverBtn);
    }


    void Update()
    {

    }

    public void InitBtn(Delivery data)
    {
        this.data = data;
        // Accepted, TakedGoods and Sent deliveries hide the button; other states leave it as the
        // prefab set it.
        if (data.State == DeliveryState.Accepted)
        {
            deliverBtn.gameObject.SetActive(false);
        }
        if (data.State == DeliveryState.TakedGoods)
        {
            deliverBtn.gameObject.SetActive(false);
        }
        if (data.State == DeliveryState.Sent)
        {
            deliverBtn.gameObject.SetActive(false);
        }
    }


    public void OnDeliverBtn()
    {
        // The character comes from the open DeliveryListPanel, so that panel must already hold a
        // UserCharacter.
        DeliveryListPanel panel = GameUtil.GetComponent<DeliveryListPanel>(IO.panelManager.GetPanelInfo(PanelType.DeliveryListPanel).container);
        StartCoroutine(Dispatch(panel.userCharacter.Id));
    }

    public IEnumerator Dispatch(int id)
    {
        // The whole URL is escaped; character 7 and delivery 12 give
        // .../dispatch2?id=7&deliveryId=12. The using declaration disposes the request when the
        // coroutine ends.
        string url = Uri.EscapeUriString(Util.game + "/dispatch2?id=" + id + "&deliveryId=" + data.Id);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        // Network and HTTP errors are only logged, and a non-success code does nothing, so the
        // character stays unchanged.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonresult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (jsonresult.code == (int)StatusType.success)
            {
                IO.panelManager.ClearPanel(PanelType.DeliveryListPanel);
                UserCharacter userCharacter = JsonConvert.DeserializeObject<UserCharacter>(jsonresult.info.ToString());
                // Copies field by field onto the tracked character's userdata, so the local object
                // is updated rather than replaced.
                ProcesserCharacter ps = IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id);
                ps.userdata.SubType = userCharacter.SubType;
                ps.userdata.State = userCharacter.State;
                ps.userdata.StartTime = userCharacter.StartTime;
                ps.userdata.EndTime = userCharacter.EndTime;
                ps.userdata.FromX = userCharacter.FromX;
                ps.userdata.FromY = userCharacter.FromY;
                ps.userdata.ToX = userCharacter.ToX;
                ps.userdata.ToY = userCharacter.ToY;
                ps.userdata.FromType = userCharacter.FromType;
                ps.userdata.FromId = userCharacter.FromId;
                ps.userdata.FromName = userCharacter.FromName;
                ps.userdata.ToType = userCharacter.ToType;
                ps.userdata.ToId = userCharacter.ToId;
                ps.userdata.ToName = userCharacter.ToName;
                IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).
                    Move(new TencentMap.CoordinateSystem.Coordinate(userCharacter.ToX, userCharacter.ToY));

            }
        }
    }
}
