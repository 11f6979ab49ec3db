/*
 * Sends a character to a map coordinate through the game server and mirrors the server's reply
 * locally. Dispatch is a coroutine that builds a GET query from the character, the chosen
 * coordinate and whichever building or processing target is set, then waits for the response. On
 * success, the returned character replaces the component's data. The source named in the reply is
 * locked and refreshed, the character on the map is moved or created, and both panels are cleared.
 */
using TencentMap;
using TencentMap.CoordinateSystem;
using TencentMap.MapUI;
using TencentMap.MapUI.Event;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Object = System.Object;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.Networking;
using System.Collections;
using Newtonsoft.Json;
using Hotfix;
using Util = Model.Util;


public partial class ProcesserListBtn : MonoBehaviour
{

    public IEnumerator Dispatch()
    {
        // With neither target set, the request goes out as Public with ToId -1. If both targets
        // are set, the processing target wins because it is checked second.
        ArchitectureType type = ArchitectureType.Public;
        int id = -1;
        if(buildingModel != null)
        {
            type = ArchitectureType.Building;
            id = buildingModel.data.Id;
        }
        if(processingData != null)
        {
            type = ArchitectureType.Processing;
            id = processingData.data.Id;
        }
        // The whole URL is escaped in one call. Latitude is sent as x and lontitude as y.
        string url = Uri.EscapeUriString(Util.game + "/dispatch?id=" + data.Id + "&x=" + coordinate.latitude + "&y=" + coordinate.lontitude + "&ToType=" + (int)type + "&ToId=" + id);
        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        // Failures are only logged, so data and the map stay as they were.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult jsonresult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if(jsonresult.code == (int)StatusType.success)
            {
                UserCharacter usercharacter = JsonConvert.DeserializeObject<UserCharacter>(jsonresult.info.ToString());
                // Character is parsed again from its string form so that it becomes a typed
                // Character.
                usercharacter.Character = JsonConvert.DeserializeObject<Character>(usercharacter.Character.ToString());
                data = usercharacter;
                if(data.FromType == ArchitectureType.Processing)
                {
                    ProcessingModel pm = (ProcessingModel)IO.processingManager.GetProcessing(data.FromId);
                    pm.data.UnLock = false;
                    pm.InitRefresh();
                }
                if(data.FromType == ArchitectureType.Building)
                {
                    BuildingModel bm = (BuildingModel)IO.buildingManager.GetBuilding(data.FromId);
                    // The source building is locked and refreshed only when SelfBuilding is false.
                    if (!bm.data.SelfBuilding)
                    {
                        bm.data.UnLock = false;
                        bm.InitRefresh();
                    }
                }                
                // A character already on the map keeps its object, takes the new data and moves to
                // the coordinate. Otherwise one is created between the reply's From and To points.
                if (IO.playercharacterManager.processercharacters.ContainsKey(data.Id))
                {
                    IO.playercharacterManager.GetProcesserCharacter(data.Id).userdata = data;
                    IO.playercharacterManager.GetProcesserCharacter(data.Id).Move(coordinate);
                }
                else
                {
                    IO.playercharacterManager.CreateProcesserCharacter(data, new Coordinate(data.FromX, data.FromY), new Coordinate(data.ToX, data.ToY));
                }
                IO.panelManager.ClearPanel(PanelType.BuildingPanel);
                IO.panelManager.ClearPanel(PanelType.ProcesserListPanel);
            }
        }
    }
}
