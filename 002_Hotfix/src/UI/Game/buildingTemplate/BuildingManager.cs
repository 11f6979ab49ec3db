/*
 * Keeps the placed building objects in a Hashtable keyed by building Id. CreateBuilding turns a
 * map coordinate into a world position, loads the Building prefab, adds a BuildingModel,
 * initializes it and registers it. GetBuilding, RemoveBuilding and ClearAllBuilding look up,
 * destroy and unregister entries. Awake creates the table, so none of these calls work before it
 * has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Networking;
using TencentMap.CoordinateSystem;
using DG.Tweening;
using UnityEngine.UI;
using Newtonsoft.Json;
using TencentMap;
using UnityEngine.EventSystems;
using Hotfix;

public class BuildingManager : MonoBehaviour
{
    public Hashtable buildings;

    private void Awake()
    {
        InitManager();


    }

    public void InitManager()
    {

        buildings = new Hashtable();

    }

    public void CreateBuilding(Building data, Coordinate coordinate)
    {

        Vector3 pos = IO.mapcontrollerManager.ConvertCoordinateToWorld(coordinate);
        BuildingModel buildingTemplate = GameUtil.AddComponent<BuildingModel>(IO.assetManager.LoadGameObject("Building", true, true, AssetType.Prefab));
        buildingTemplate.InitBuilding(data, coordinate);
        buildingTemplate.transform.position = pos;
        // Hashtable.Add throws ArgumentException on a duplicate key, so an Id can be created again
        // only after it has been removed.
        buildings.Add(data.Id, buildingTemplate);
    }

    public BuildingBase GetBuilding(int id)
    {
        // The Hashtable indexer returns null for an unknown id, so callers get null rather than an
        // exception.
        return buildings[id] as BuildingBase;

    }

    public void RemoveBuilding(int id)
    {
        // Precondition: the id must be registered, because the result is dereferenced on the next
        // line.
        BuildingBase building = buildings[id] as BuildingBase;
        GameUtil.SafeDestroy(building.gameObject);
        buildings.Remove(id);
    }

    public void ClearAllBuilding()
    {

        foreach (var key in buildings.Keys)
        {
            BuildingModel building = buildings[key] as BuildingModel;
            GameUtil.SafeDestroy(building.gameObject);
        }
        // The table is cleared after the loop instead of inside it, because a Hashtable must not
        // change while its keys are enumerated.
        buildings.Clear();
    }

}
