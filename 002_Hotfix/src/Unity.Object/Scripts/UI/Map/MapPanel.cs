/*
 * Map screen that shows the user's nick and gold, moves a slider and asks the server for a
 * Building. On a building reply it hands off to MainPanel through the load panel. Awake binds the
 * text and slider children, Start fills the texts from UserData and starts View, and FixedUpdate
 * advances the slider on each physics step.
 */
using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using TencentMap.CoordinateSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

public class MapPanel : MonoBehaviour
{
    public LocationManager locationManager;
    public Text nameText;
    public Text goldText;
    public Slider slider;
    public bool isView = false;
    void Awake()
    {
        InitPanel();
    }
    void Start()
    {

        nameText.text = UserData.user.Nick;
        goldText.text = UserData.user.Gold.ToString();
        StartCoroutine(View());
    }
    private void Update()
    {
        if (IsPointerOverGameObject()==false)
        {

           
        
        }
    }

    public void InitPanel()
    {
        //initUI
        nameText= GameUtil.GetChildComponent<Text>(this.gameObject, "UP", "Icon", "Name");
        goldText= GameUtil.GetChildComponent<Text>(this.gameObject, "UP", "Gold", "Gold");
        slider = GameUtil.GetChildComponent<Slider>(this.gameObject, "Mask", "Slider");

    }

    /// <summary>
    /// On Android only the first touch is checked, by its fingerId, and the result is false while
    /// nothing touches the screen. Other platforms use the current EventSystem's default pointer
    /// check.
    /// </summary>
    public bool IsPointerOverGameObject()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        }
        else
        {
            return EventSystem.current.IsPointerOverGameObject();
        }
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step; with a 0.02 step, each call raises
        // the value by 0.2. The Slider clamps the value at its maximum.
        slider.value += Time.deltaTime * 10;
    }

    public IEnumerator View()
    {
        //Uri.EscapeUriString方法 不会转义保留字符，因此当Uri需要指明保留字符和非法字符时，要使用开一个Uri重载
        string url = Uri.EscapeUriString(Util.game + "/viwe?x=39.898193&y=116.586023");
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
                if (result.info == null) yield break;
                Building building = JsonConvert.DeserializeObject<Building>(result.info.ToString());


                bool isTest = false;
                // The map panel is cleared first. Then every processer character, processing and
                // building is removed, and the LoadData fields record which panel to open, which
                // to clear and the load id.
                OnHidePanel();
                isTest = true;
                if (isTest)
                {
                    Hotfix.IO.playercharacterManager.ClearAllProcesserCharacter();
                    Hotfix.IO.processingManager.ClearAllProcessing();
                    Hotfix.IO.buildingManager.ClearAllBuilding();
                    LoadData.loadid = 4;
                    LoadData.open.Add(PanelType.MainPanel);
                    LoadData.clear.Add(PanelType.MapPanel);
                    LoadData.bloadpanel = true;
                
                    Building data = building;
                    // The building is copied into a local that the stored action captures. When
                    // invoked, the action opens MainPanel and calls its InitPanel with that
                    // building.
                    LoadData.action = () =>
                    {
                        MainPanel mainPanel = GameUtil.GetComponent<MainPanel>(Hotfix.IO.panelManager.OpenPanel(PanelType.MainPanel).container);
                        mainPanel.InitPanel(data);
                    };
                    Hotfix.IO.panelManager.OpenPanel(PanelType.LoadPanel);
                }
            }
        }

    }

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.MapPanel);
    }
}
