using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using TencentMap.CoordinateSystem;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ProcesserListBtn : MonoBehaviour
{
    public UserCharacter data;
    public BuildingModel buildingModel;
    public ProcessingModel processingData;
    public Coordinate coordinate;
    public Button sendbtn;
    public Text nametext;

    void Awake()
    {
        InitBtn();
    }
    void Start()
    {

    }

    void Update()
    {

    }

    public void InitBtn()
    {
        //initUI
        sendbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "SendBtn");
        nametext = GameUtil.GetChildComponent<Text>(this.gameObject, "Name");

        sendbtn.onClick.AddListener(OnSend);
    }

    public void InitBtn(UserCharacter data, Coordinate coordinate, BuildingModel buildingModel, ProcessingModel processingData)
    {
        this.data = data;
        this.coordinate = coordinate;
        if (buildingModel != null)
        {
            this.buildingModel = buildingModel;
            this.coordinate = buildingModel.coordinate;
        }
        if (processingData != null)
        {
            this.processingData = processingData;
            this.coordinate = processingData.coordinate;
        }

        nametext.text = data.Character.Name;
    }

    public void OnSend()
    {
        StartCoroutine(Dispatch());
    }

    public IEnumerator Dispatch()
    {
        ArchitectureType ToType = ArchitectureType.None;
        int ToId = -1;
        if (buildingModel != null) { ToType = ArchitectureType.Building;ToId = buildingModel.data.Id; }
        if (processingData != null) { ToType = ArchitectureType.ProcessingCenter; ToId=processingData.data.Id; }
        string url = Uri.EscapeUriString(Util.game + "/dispatch?id=" + data.Id.ToString() + "&x=" + this.coordinate.latitude + "&y=" + this.coordinate.lontitude + "&ToType=" + ((int)ToType) + "&ToId=" + ToId);
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == 1)
            {
                UserCharacter userCharacter = JsonConvert.DeserializeObject<UserCharacter>(result.info.ToString());
                userCharacter.Character = JsonConvert.DeserializeObject<Character>(userCharacter.Character.ToString());
                this.data = userCharacter;
                if (this.data.FromType == ArchitectureType.ProcessingCenter)
                {
                    ProcessingModel processingModel = (ProcessingModel)Hotfix.IO.processingManager.GetProcessing(this.data.FromId);
                    processingModel.data.UnLock = false;
                    processingModel.InitRefresh();
                }
                if (this.data.FromType == ArchitectureType.Building)
                {
                    BuildingModel buildingModel = (BuildingModel)Hotfix.IO.buildingManager.GetBuilding(this.data.FromId);
                    if (buildingModel.data.SelfBuilding == false)
                    {
                        buildingModel.data.UnLock = false;
                        buildingModel.InitRefresh();
                    }
                }


                if (Hotfix.IO.playercharacterManager.processercharacters.ContainsKey(this.data.Id))
                {
                    Hotfix.IO.playercharacterManager.GetProcesserCharacter(this.data.Id).userdata = this.data;
                    Hotfix.IO.playercharacterManager.GetProcesserCharacter(this.data.Id).Move(this.coordinate);
                }
                else
                {
                    //实例出
                    Hotfix.IO.playercharacterManager.CreateProcesserCharacter(this.data, new Coordinate(this.data.FromX, this.data.FromY), new Coordinate(this.data.ToX, this.data.ToY));
                }

                Hotfix.IO.panelManager.ClearPanel(PanelType.ProcesserListBtn);
                Hotfix.IO.panelManager.ClearPanel(PanelType.ProcesserListPanel);

            }
        }

    }

}
