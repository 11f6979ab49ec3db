/*
 * A producer character placed at a map coordinate and later sent toward a target coordinate. When
 * it is set up with no target, its start point becomes its current coordinate, and every building
 * and processing site at exactly that latitude and longitude is unlocked and refreshed. Move works
 * out a speed from the distance and the data's start-to-end time span, and replaces any earlier
 * line renderer with a new red-to-green one.
 */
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
public partial class ProcesserCharacter : CharacterBase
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

        // Only a target equal to default(Coordinate) takes this branch; with a real target,
        // curcoordinate is not set here.
        if (target == default(Coordinate))
        {
            curcoordinate = coordinate;
        
            foreach (BuildingModel building in Hotfix.IO.buildingManager.buildings.Values)
            {
                // Matching needs exact equality of both values; no tolerance applies.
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
    /// <param name="scaleValue"></param>
    public void InitScale(int scaleValue)
    {
        // Uses curcoordinate, not the starting coordinate; scaleValue 16 gives scale 32, the same
        // as InitCharacter sets.
        transform.localPosition = Model.IO.mapcontrollerManager.ConvertCoordinateToWorld(curcoordinate);

        transform.localScale = new Vector3(scaleValue * 2, scaleValue * 2, scaleValue * 2);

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
        // speed = world distance / (seconds from StartTime to EndTime + 1); the +1 avoids dividing
        // by zero when both times are equal. For example, 60 units with a 29-second span gives 60
        // / 30 = 2. DateTime.Parse throws if either time string cannot be parsed.
        speed = (Model.IO.mapcontrollerManager.ConvertCoordinateToWorld(target) - transform.position).magnitude / ((float)((DateTime.Parse(userdata.EndTime) - DateTime.Parse(userdata.StartTime)).TotalSeconds + 1));
        barrive = false;
        if (lineRenderer != null)
        {
            // Destroy on a component removes only the LineRenderer component, not its game object.
            Destroy(lineRenderer);
        }
        lineRenderer  = Model.IO.assetManager.LoadGameObject("LineRenderer",false, true, AssetType.Audio).GetComponent<LineRenderer>();
        lineRenderer.startColor = Color.red;
        lineRenderer.endColor = Color.green;

    }
}
