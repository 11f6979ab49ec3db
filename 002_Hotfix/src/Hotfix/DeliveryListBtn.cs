/*
 * One row in the delivery list, whose button dispatches the current character to this delivery.
 * InitBtn hides the button for deliveries that are Accepted, TakedGoods or Sent. A click reads the
 * character from the open DeliveryListPanel and runs Dispatch. On success, Dispatch closes the
 * list, copies the returned route onto the tracked character and starts it moving to the
 * destination.
 */
using Model;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Hotfix
{
    public class DeliveryListBtn : MonoBehaviour
    {
        public Delivery data;
        public Button deliverBtn;
        private void Awake()
        {
            deliverBtn = GameUtil.GetChildComponent<Button>(gameObject, "DeliverBtn");
            deliverBtn.onClick.AddListener(OnDeliverBtn);
        }

        private void Update()
        {

        }

        public void InitBtn(Delivery data)
        {
            this.data = data;
            // Each check only hides the button; any other state leaves it as the prefab set it.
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
            // DeliveryListPanel must be open here, since its container and its userCharacter are
            // read.
            DeliveryListPanel panel = GameUtil.GetComponent<DeliveryListPanel>(IO.panelManager.GetPanelInfo(PanelType.DeliveryListPanel).container);
            StartCoroutine(Dispatch(panel.userCharacter.Id));
        }

        public IEnumerator Dispatch(int id)
        {
            // The character id and this delivery's Id are both sent in the query string.
            string url = System.Uri.EscapeUriString(Util.game + "/dispatch2?id=" + id + "&deliveryId=" + this.data.Id);
            using UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                // A network error is only logged and a non-success code is ignored; in both cases
                // the local character is left unchanged.
                if (result.code == (int)StatusType.success)
                {
                    IO.panelManager.ClearPanel(PanelType.DeliveryListPanel);
                    // info arrives loosely typed, so it is turned back into JSON text and parsed
                    // again as UserCharacter.
                    UserCharacter userCharacter = JsonConvert.DeserializeObject<UserCharacter>(result.info.ToString());

                    // The existing ProcesserCharacter's userdata is updated field by field, so
                    // fields not listed keep their values.
                    ProcesserCharacter character = IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id);
                    character.userdata.SubType = userCharacter.SubType;
                    character.userdata.State = userCharacter.State;
                    character.userdata.StartTime = userCharacter.StartTime;
                    character.userdata.EndTime = userCharacter.EndTime;
                    character.userdata.FromX = userCharacter.FromX;
                    character.userdata.FromY = userCharacter.FromY;
                    character.userdata.ToX = userCharacter.ToX;
                    character.userdata.ToY = userCharacter.ToY;

                    character.userdata.FromType = userCharacter.FromType;
                    character.userdata.FromId = userCharacter.FromId;
                    character.userdata.FromName = userCharacter.FromName;
                    character.userdata.ToType = userCharacter.ToType;
                    character.userdata.ToId = userCharacter.ToId;
                    character.userdata.ToName = userCharacter.ToName;
                    // The move starts only after the route fields are copied, and it targets
                    // ToX/ToY.
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).Move(new TencentMap.CoordinateSystem.Coordinate(userCharacter.ToX, userCharacter.ToY));
                }
            }
        }
    }
}
