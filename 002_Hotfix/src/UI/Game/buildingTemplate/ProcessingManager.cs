/*
 * Keeps the placed processing objects in a Hashtable keyed by processing Id. CreateProcessing
 * turns a map coordinate into a world position, loads the Processing prefab, adds a
 * ProcessingModel, initializes it and registers it. GetProcessing, RemoveProcessing and
 * ClearAllProcessing look up, destroy and unregister entries. Awake creates the table, so none of
 * these calls work before it has run.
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

public class ProcessingManager : MonoBehaviour
{
    public Hashtable processings;

    private void Awake()
    {
        InitManager();


    }

    public void InitManager()
    {

        processings = new Hashtable();

    }

    public void CreateProcessing(Processing data, Coordinate coordinate)
    {

        Vector3 pos = IO.mapcontrollerManager.ConvertCoordinateToWorld(coordinate);
      
        ProcessingModel processingTemplate = GameUtil.AddComponent<ProcessingModel>(IO.assetManager.LoadGameObject("Processing", true, true, AssetType.Prefab));
        processingTemplate.InitProcessing(data, coordinate);
        processingTemplate.transform.position = pos;
        // Hashtable.Add throws ArgumentException on a duplicate key, so each Id can be registered
        // only once until it is removed.
        processings.Add(data.Id, processingTemplate);
    }

    public ProcessingBase GetProcessing(int id)
    {
        return processings[id] as ProcessingBase;

    }

    public void RemoveProcessing(int id)
    {
        // Precondition: the id must be registered; the indexer gives null for an unknown id, and
        // the next line dereferences it.
        ProcessingBase processing = processings[id] as ProcessingBase;
        GameUtil.SafeDestroy(processing.gameObject);
        processings.Remove(id);
    }

    public void ClearAllProcessing()
    {

        foreach (var key in processings.Keys)
        {
            ProcessingModel processing = processings[key] as ProcessingModel;
            GameUtil.SafeDestroy(processing.gameObject);
        }
        // The table is cleared after the loop, not during it, because a Hashtable must not change
        // while it is enumerated.
        processings.Clear();
    }

}
