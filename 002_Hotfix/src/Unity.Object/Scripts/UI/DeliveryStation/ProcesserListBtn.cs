/*
 * Represents one processer character as a row in the processer list. Awake finds the SendBtn and
 * Name children and wires SendBtn to OnSend. ProcesserListPanel then calls the four-argument
 * InitBtn to store the character and a target coordinate. OnSend starts the Dispatch coroutine.
 */
using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using TencentMap.CoordinateSystem;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class ProcesserListBtn : MonoBehaviour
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

    /// <summary>
    /// The stored coordinate is picked by priority. A non-null processingData overrides a non-null
    /// buildingModel, and either overrides the coordinate argument. For example, when both models
    /// are given, coordinate ends as processingData.coordinate. nametext must already be found by
    /// Awake, so this overload has to run after Awake.
    /// </summary>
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

}
