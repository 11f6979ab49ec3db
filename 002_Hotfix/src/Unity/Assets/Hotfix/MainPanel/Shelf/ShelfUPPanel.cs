/*
 * Upgrade dialog for the currently selected shelf container. The upgrade button asks for
 * confirmation, finds the container whose Id equals IO.shelfcontainerManager.current, and sends a
 * containerLevelUp request. On success, the local level goes up by one, the cost returned in info
 * is taken from the user's gold, that container's view is refreshed and the dialog closes.
 */
using UnityEngine;
using Model;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System.Collections;
using System;

namespace Hotfix
{
    public class ShelfUPPanel:MonoBehaviour
    {
        public Button backbtn;
        public Image icon1image;
        public Image icon2image;
        public Text name1text;
        public Text name2text;
        public Button upbtn;
        private void Awake()
        {
            InitPanel();
        }
        private void Start()
        {
        }
        private void Update()
        {
        }
        public void InitPanel()
        {
            backbtn = GameUtil.GetChildComponent<Button>(this.gameObject,"BG","BackBtn");
            icon1image = GameUtil.GetChildComponent<Image>(this.gameObject,"BG","1","Icon");
            icon2image = GameUtil.GetChildComponent<Image>(this.gameObject,"BG","2","Icon");
            name1text = GameUtil.GetChildComponent<Text>(this.gameObject,"BG","Name1");
            name2text = GameUtil.GetChildComponent<Text>(this.gameObject,"BG","Name2");
            upbtn = GameUtil.GetChildComponent<Button>(this.gameObject,"BG","UPBtn");
            upbtn.onClick.AddListener(OnUPBtn);
            backbtn.onClick.AddListener(OnHidePanel);
        }
        public void OnUPBtn()
        {
            // The request starts only from the confirm callback; cancelling does nothing and
            // leaves the dialog open.
            TipsWindow window= Model.IO.tipswindowManager.CreateTipsWindow("升级","确定升级吗","确认","取消");
            window.OnComplete((bool confirmed)=>{
                if(confirmed==true)
                {
                    // If no container matches current, no request is sent; more than one match
                    // would send one request each.
                    foreach (var item in UserData.containers.Values)
                    {
                        if(item.Id==IO.shelfcontainerManager.current)
                        {
                            StartCoroutine(ContainerLevelUp(item.Id));
                        }
                    }
                }
            });
        }
        public IEnumerator ContainerLevelUp(int containerId)
        {
            string url = Uri.EscapeUriString(Model.Util.game+"/containerLevelUp?containerId="+containerId+"&storeId="+UserData.store.Id);
            using UnityWebRequest webrequest = UnityWebRequest.Get(url);
            yield return webrequest.SendWebRequest();
            // On a transport error, or a reply without the success code, nothing changes and the
            // dialog stays open.
            if(webrequest.isNetworkError||webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if(result.code==(int)StatusType.success)
                {
                    // UserData.containers is indexed by containerId here, so it must be keyed by
                    // container Id. With a cost of 250 in info and 1000 gold, gold becomes 750 and
                    // Level 2 becomes 3, which ShelfPanel shows as a capacity of 300.
                    UserData.containers[containerId].Level ++;
                    UserData.user.Gold -= int.Parse(result.info.ToString());
                    IO.shelfcontainerManager.GetShelfContainer(containerId).InitRefresh();
                    IO.panelManager.ClearPanel(PanelType.ShelfUPPanel);
                }
            }
        }
        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.ShelfUPPanel);
        }
    }
}
