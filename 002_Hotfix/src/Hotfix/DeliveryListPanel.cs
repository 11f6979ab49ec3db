/*
 * Shows the deliveries a character can take once it has been sent home. InitPanel(UserCharacter)
 * must set userCharacter before Start runs, because Start calls InitPanel(), which starts GoHome
 * with userCharacter.Id. GoHome calls goHome, copies the returned route onto the tracked character
 * and moves it. Only on success does it chain into DeliveryList, which fetches the user's
 * deliveries and spawns one DeliveryListBtn per delivery under Content. DeliveryListBtn reads
 * userCharacter from this panel when dispatching.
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
    public class DeliveryListPanel : MonoBehaviour
    {
        public GameObject Content;
        /// <summary>
        /// Set by InitPanel(UserCharacter); read by GoHome and by DeliveryListBtn.OnDeliverBtn.
        /// </summary>
        public UserCharacter userCharacter;
        public Button backBtn;
        private void Start()
        {
            // Content has to be found before DeliveryList runs, since the spawned buttons are
            // parented to it.
            Content = GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View", "Viewport", "Content");
            backBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
            InitPanel();
           
            backBtn.onClick.AddListener(HidePanel);
        }

        public void InitPanel()
        {
            StartCoroutine(GoHome());
        }

        /// <summary>
        /// Only stores the character; the request itself starts later from Start.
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
            string url = System.Uri.EscapeUriString(Util.game + "/goHome?ucid=" + this.userCharacter.Id);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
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
                    UserCharacter userCharacter = JsonConvert.DeserializeObject<UserCharacter>(result.info.ToString());
                    // The nested Character is also loosely typed, so it is serialized and parsed a
                    // second time.
                    userCharacter.Character = JsonConvert.DeserializeObject<Character>(userCharacter.Character.ToString());

                    // Each line looks the character up again by id. The copied fields give the
                    // route for the Move below, whose destination is the ToX/ToY pair.
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.State = userCharacter.State;
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.StartTime = userCharacter.StartTime;
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.EndTime = userCharacter.EndTime;
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.FromType = userCharacter.FromType;
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.FromId = userCharacter.FromId;
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.FromName = userCharacter.FromName;
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.FromX = userCharacter.FromX;
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.FromY = userCharacter.FromY;
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.ToType = userCharacter.ToType;
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.ToId = userCharacter.ToId;
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.ToName = userCharacter.ToName;
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.ToX = userCharacter.ToX;
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).userdata.ToY = userCharacter.ToY;
                
                    IO.playercharacterManager.GetProcesserCharacter(userCharacter.Id).Move(new TencentMap.CoordinateSystem.Coordinate(userCharacter.ToX, userCharacter.ToY));
                    // DeliveryList runs only after goHome succeeds; on any failure no rows are
                    // spawned.
                    StartCoroutine(DeliveryList());
                }
            }
        }
        
                

        public IEnumerator DeliveryList()
        {
            // The list is requested for UserData.user's id, not the character's.
            string url = System.Uri.EscapeUriString(Util.game + "/deliveryList?userId=" + UserData.user.Id);
            UnityWebRequest webrequest = UnityWebRequest.Get(url);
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
                    // Every level of nesting arrives loosely typed, so the deliveries, their
                    // items, and each item's Delivery and Item are parsed again in turn.
                    Delivery[] deliveries = JsonConvert.DeserializeObject<Delivery[]>(result.info.ToString());
                    foreach (Delivery delivery in deliveries)
                    {
                        delivery.DeliveryItems = JsonConvert.DeserializeObject<DeliveryItem[]>(delivery.DeliveryItems.ToString());
                        foreach (DeliveryItem deliveryItem in delivery.DeliveryItems)
                        {
                            deliveryItem.Delivery = JsonConvert.DeserializeObject<Delivery>(deliveryItem.Delivery.ToString());
                            deliveryItem.Item = JsonConvert.DeserializeObject<Item>(deliveryItem.Item.ToString());
                        }
                    }

                    // An empty array spawns no rows. Each row gets its Delivery through InitBtn,
                    // which decides whether its dispatch button shows.
                    for (int i = 0; i < deliveries.Length; i++)
                    {
                        DeliveryListBtn deliveryListBtn = GameUtil.AddComponent<DeliveryListBtn>(IO.assetManager.LoadGameObject("DeliveryListBtn", false, Content.transform));
                        deliveryListBtn.InitBtn(deliveries[i]);
                    }
                }
            }
        }
       

    }
}
