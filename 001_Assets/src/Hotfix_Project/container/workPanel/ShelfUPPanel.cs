/*
 * Upgrades the shelf container whose Id matches shelfcontainerManager.current, once the player
 * confirms a tips dialog. A coroutine sends the level-up request with the container and store Ids.
 * On success the change is mirrored locally: the level goes up by one, the gold reported by the
 * server is subtracted, the shelf container view is refreshed and the panel is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;

using Hotfix;
using Model;

public class ShelfUPPanel : MonoBehaviour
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

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Called from Awake, and each call adds another listener to both buttons. The child paths
	/// under "BG" must match the prefab.
	/// </summary>
	public void InitPanel()
	{
		backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
		icon1image = GameUtil.GetChildComponent<Image>(gameObject, "BG", "1", "Icon");
		icon2image = GameUtil.GetChildComponent<Image>(gameObject, "BG", "2", "Icon");

		name1text = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Name1");
		name2text = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Name2");

		upbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UPBtn");
		upbtn.onClick.AddListener(OnUPBtn);
		backbtn.onClick.AddListener(OnHidePanel);
	}

	public void OnUPBtn()
	{
		// b is true only for the confirm choice. The loop starts one request for each container
		// whose Id equals current.
		Model.IO.tipswindowManager.CreateTipsWindow("升级", "确定升级吗", "确认", "取消", null).OnComplete((b) => {
			if(b){
				foreach(var container in UserData.containers.Values){
					if(container.Id == Hotfix.IO.shelfcontainerManager.current){
						StartCoroutine(ContainerLevelUp(container.Id));
					}
				}
			}
		});
	}

	public IEnumerator ContainerLevelUp (int containerId)
    {
    	string path = Util.game + "/containerLevelUp?containerId=" + containerId + "&storeId=" + UserData.store.Id;
        path = System.Uri.EscapeUriString(path);
        using UnityWebRequest webrequest = UnityWebRequest.Get(path);
        yield return webrequest.SendWebRequest();

        if (webrequest.isNetworkError || webrequest.isHttpError){
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            // On success json.info is read as the gold cost: info "300" lowers Gold by 300. A
            // non-numeric info makes int.Parse throw. Network or HTTP errors are only logged and
            // leave the panel open.
            if(json.code == (int)StatusType.success){
            	UserData.containers[containerId].Level ++;
            	UserData.user.Gold -= int.Parse(json.info.ToString());
            	Hotfix.IO.shelfcontainerManager.GetShelfContainer(containerId).InitRefresh();
            	Hotfix.IO.panelManager.ClearPanel(PanelType.ShelfUPPanel);
            }
        }
    }

	public void OnHidePanel(){
		Hotfix.IO.panelManager.ClearPanel(PanelType.ShelfUPPanel);
	}
}
