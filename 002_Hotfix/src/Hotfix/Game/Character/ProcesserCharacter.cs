using System;
using System.Collections;
using System.Collections.Generic;
using TencentMap.CoordinateSystem;
using TencentMap.Utils;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using Random = UnityEngine.Random;
/// <summary>
/// 生产商角色
/// </summary>
public class ProcesserCharacter : CharacterBase
{
    public Coordinate coordinate;
    public Coordinate curcoordinate;
    public Coordinate target;
    public bool barrive;
    public bool bfinish;
    public float speed;
    public LineRenderer lineRenderer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (target == default(Coordinate)) return;
        if (!barrive)
        {
            transform.position = Vector3.MoveTowards(transform.position, Model.IO.mapcontrollerManager.ConvertCoordinateToWorld(target), speed*Time.deltaTime);
            
            curcoordinate = Model.IO.mapcontrollerManager.ConvertScreenToCoordinate(Camera.main.WorldToScreenPoint(transform.position));
         
            Vector2 start = Camera.main.WorldToScreenPoint(new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z));         
            Vector2 end = Model.IO.mapcontrollerManager.ConvertCoordinateToScreen(target);        
            if (lineRenderer != null)
            {
                lineRenderer.SetPosition(0, Camera.main.ScreenToWorldPoint(new Vector3(start.x, start.y, 100)));
                lineRenderer.SetPosition(1, Camera.main.ScreenToWorldPoint(new Vector3(end.x, end.y, 100)));
            }
            if (Vector3.Distance(transform.position, Model.IO.mapcontrollerManager.ConvertCoordinateToWorld(target)) <= 0.1f)
            {
                StartCoroutine(ArriveExplore());
                barrive = true;
            }

        }



    }
    public void InitCharacter(UserCharacter data,Coordinate coordinate,Coordinate target)
    {
        Vector3 Position = Model.IO.mapcontrollerManager.ConvertCoordinateToWorld(coordinate);

        userdata = data;
        this.target = target;
        this.coordinate = coordinate;
        barrive = false;
        bfinish = false;
        transform.localPosition = Position;
        transform.localRotation = Quaternion.Euler(90, 0, 0);
        transform.localScale = new Vector3(32, 32, 32);

        if (target == default(Coordinate))
        {
            curcoordinate = coordinate;
        
            foreach (BuildingModel building in Hotfix.IO.buildingManager.buildings.Values)
            {
                if (building.coordinate.latitude == curcoordinate.latitude && building.coordinate.lontitude == curcoordinate.lontitude)
                {
                    building.data.UnLock = true;
                    building.InitRefresh();
                }

            }
            foreach (ProcessingModel processing in Hotfix.IO.processingManager.processings.Values)
            {
                if (processing.coordinate.latitude == curcoordinate.latitude && processing.coordinate.lontitude == curcoordinate.lontitude)
                {
                    processing.data.UnLock = true;
                    processing.InitRefresh();
                }

            }
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="salceValue"></param>
    public void InitScale(int salceValue)
    {
        transform.localPosition = Model.IO.mapcontrollerManager.ConvertCoordinateToWorld(curcoordinate);

        transform.localScale = new Vector3(salceValue * 2, salceValue * 2, salceValue * 2);

        Vector2 pos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        bool isRect = RectTransformUtility.ScreenPointToLocalPointInRectangle(Model.IO.gui.transform as RectTransform, pos, null, out pos);
        if (isRect)
        {
            pos.y += 300;
        }

    }

    public void Move(Coordinate target)
    {
        this.target = target;
        speed = (Model.IO.mapcontrollerManager.ConvertCoordinateToWorld(target) - transform.position).magnitude / ((float)((DateTime.Parse(userdata.EndTime) - DateTime.Parse(userdata.StartTime)).TotalSeconds + 1));
        barrive = false;
        if (lineRenderer != null)
        {
            Destroy(lineRenderer);
        }
        lineRenderer  = Model.IO.assetManager.LoadGameObject("LineRenderer",false, true, AssetType.Audio).GetComponent<LineRenderer>();
        lineRenderer.startColor = Color.red;
        lineRenderer.endColor = Color.green;

    }

    public IEnumerator ArriveExplore()
    {
        if (userdata.SubType == CharacterSubType.DoorArrive)
        {
            string requesturl = Uri.EscapeUriString(Model.Util.game + "/arrive?id=" + userdata.Id);
            UnityWebRequest webrequest = UnityWebRequest.Get(requesturl);
            yield return webrequest.SendWebRequest();
            if (webrequest.isNetworkError || webrequest.isHttpError)
                Debug.Log(webrequest.error);
            else
            {

                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (result.code == 1)
                {
                    userdata.State = CharacterState.ToExploration;

                    if (userdata.ToType == ArchitectureType.Processing)
                    {
                        ProcessingModel processing = (ProcessingModel)Hotfix.IO.processingManager.GetProcessing(userdata.ToId);
                        processing.data.UnLock = true;
                        processing.InitRefresh();
                    }

                    if (userdata.ToType == ArchitectureType.Building)
                    {
                        BuildingModel building = (BuildingModel)Hotfix.IO.buildingManager.GetBuilding(userdata.ToId);
                        Debug.Log(building.data.SelfBuilding);
                        if (!building.data.SelfBuilding)
                        {
                            building.data.UnLock = true;
                            building.InitRefresh();
                        }
                    }
                }
            }
        }
        else
        {
            string requesturl = Uri.EscapeUriString(Model.Util.game + "/arrive2?id=" + userdata.Id);
            UnityWebRequest webrequest = UnityWebRequest.Get(requesturl);
            yield return webrequest.SendWebRequest();
            if (webrequest.isNetworkError || webrequest.isHttpError)
                Debug.Log(webrequest.error);
            else
            {

                JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (result.code == 1)
                {
                    UserCharacter data = JsonConvert.DeserializeObject<UserCharacter>(result.info.ToString());

                    ProcesserCharacter character = Hotfix.IO.playercharacterManager.GetProcesserCharacter(data.Id);
                    character.userdata.SubType = data.SubType;
                    character.userdata.State = data.State;
                    character.userdata.StartTime = data.StartTime;
                    character.userdata.EndTime = data.EndTime;
                    character.userdata.FromX = data.FromX;
                    character.userdata.FromY = data.FromY;
                    character.userdata.ToX = data.ToX;
                    character.userdata.ToY = data.ToY;
                    character.userdata.FromType = data.FromType;
                    character.userdata.FromId = data.FromId;
                    character.userdata.FromName = data.FromName;
                    character.userdata.ToType = data.ToType;
                    character.userdata.ToId = data.ToId;
                    character.userdata.ToName = data.ToName;
                    Hotfix.IO.playercharacterManager.GetProcesserCharacter(data.Id).Move(new Coordinate(data.ToX,data.ToY));
                }
                else
                {
                    Debug.Log(result.info.ToString());
                }


            }
        }
    }
}
