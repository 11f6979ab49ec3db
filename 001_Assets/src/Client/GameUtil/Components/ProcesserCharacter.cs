/*
 * Moves a character across the map toward a target coordinate each frame, draws a line to that
 * target, and reports arrival to the game server. Update steps the transform toward the target's
 * world position and keeps curcoordinate in step with it. Within 0.1 units it sets barrive and
 * starts ArriveExplore. ArriveExplore calls one of two endpoints depending on whether the sub type
 * is queen. The queen path unlocks the destination; the other path applies the server's returned
 * character record and sends that character to its new destination.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;
using Newtonsoft.Json;
using DG.Tweening;
public partial class ProcesserCharacter : CharacterBase
{

    // Update is called once per frame
    void Update()
    {
        // A default coordinate means no target has been set, so nothing moves.
        if(target==default(TencentMap.CoordinateSystem.Coordinate))
        {
            return;
        }
        
        // Once barrive is true, movement, line drawing and the arrival check are all skipped.
        if(!barrive)
        {
            // MoveTowards never overshoots: with speed 5 and a 0.02 s frame the step is at most
            // 0.1 units.
            transform.position=Vector3.MoveTowards(transform.position,Model.IO.mapcontrollerManager.ConvertCoordinateToWorld(target),speed* Time.deltaTime);
            // The map coordinate is recovered by projecting the world position to the screen and
            // back through the map controller.
            curcoordinate= Model.IO.mapcontrollerManager.ConvertScreenToCoordinate(Camera.main.WorldToScreenPoint(transform.position));

            Vector2 screenPoint= Camera.main.WorldToScreenPoint(new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z));
            Vector2 screenPoint2= Model.IO.mapcontrollerManager.ConvertCoordinateToScreen(target);

            if(lineRenderer!=null)
            {
                // Both ends are unprojected at depth 100, so the line lies on one plane in front
                // of the camera whatever the character's depth.
                lineRenderer.SetPosition(0,Camera.main.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 100)));
                lineRenderer.SetPosition(1,Camera.main.ScreenToWorldPoint(new Vector3(screenPoint2.x, screenPoint2.y, 100)));
            }

            if(Vector3.Distance(transform.position,Model.IO.mapcontrollerManager.ConvertCoordinateToWorld(target))<=0.1f)
            {
                // The coroutine runs until its first yield at the web request, and barrive is set
                // in the same frame, so later frames do not start it again.
                StartCoroutine(ArriveExplore());
                barrive=true;
            }
        }
        
    }

    

    public IEnumerator ArriveExplore()
    {
        if(userdata.SubType==CharacterSubType.queen)
        {
        	string url = Uri.EscapeUriString(Model.Util.game + "/arrive" + "?id=" + userdata.Id);
	        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
	        yield return webrequest.SendWebRequest();
	        // Errors are only logged; with barrive already set, Update does not retry.
	        if(webrequest.isNetworkError||webrequest.isHttpError)
	        {
	            Debug.Log(webrequest.error);
	        }
	        else
	        {
	            JsonResult jsonresult = JsonConvert.DeserializeObject<JsonResult> (webrequest.downloadHandler.text);
	            if(jsonresult.code==(int)StatusType.success)
	            {
	                userdata.State=CharacterState.fly;
					// The destination type decides which manager is asked for ToId.
					if(userdata.ToType==ArchitectureType.Processing)
	                {
	                    ProcessingModel process=(ProcessingModel)Hotfix.IO.processingManager.GetProcessing(userdata.ToId);
	                    process.data.UnLock=true;
	                    process.InitRefresh();
	                }
	                if(userdata.ToType==ArchitectureType.Building)
	                {
	                    BuildingModel building=(BuildingModel)Hotfix.IO.buildingManager.GetBuilding(userdata.ToId);
	                    Debug.Log(building.data.SelfBuilding);
	                    // Buildings with SelfBuilding set are left unchanged.
	                    if(!building.data.SelfBuilding)
	                    {
	                        building.data.UnLock=true;
	                        building.InitRefresh();
	                    }
	                }
	            }
	        }
        }
        else
        {
	        string url = Uri.EscapeUriString(Model.Util.game + "/arrive2" + "?id=" + userdata.Id);
	        using UnityWebRequest webrequest = UnityWebRequest.Get(url);
	        yield return webrequest.SendWebRequest();
	        if(webrequest.isNetworkError||webrequest.isHttpError)
	        {
	            Debug.Log(webrequest.error);
	        }
	        else
	        {
	            JsonResult jsonresult = JsonConvert.DeserializeObject<JsonResult> (webrequest.downloadHandler.text);
	            if(jsonresult.code == (int)StatusType.success)
	            {
	                // The info payload is turned back into text and deserialized as a character
	                // record.
	                UserCharacter getCharacter=JsonConvert.DeserializeObject<UserCharacter>(jsonresult.info.ToString());
	                
	                    // The record is applied to whichever character the manager holds for the
	                    // returned Id, not necessarily this one.
	                    ProcesserCharacter process=Hotfix.IO.playercharacterManager.GetProcesserCharacter(getCharacter.Id);
	                    process.userdata.SubType = getCharacter.SubType;
	                    process.userdata.State = getCharacter.State;
	                    process.userdata.StartTime = getCharacter.StartTime;
	                    process.userdata.EndTime = getCharacter.EndTime;
	                    process.userdata.FromX = getCharacter.FromX;
	                    process.userdata.FromY = getCharacter.FromY;
	                    process.userdata.ToX = getCharacter.ToX;
	                    process.userdata.ToY = getCharacter.ToY;
	                    process.userdata.FromType=getCharacter.FromType;
	                    process.userdata.FromId=getCharacter.FromId;
	                    process.userdata.FromName=getCharacter.FromName;
	                    process.userdata.ToType=getCharacter.ToType;
	                    process.userdata.ToId=getCharacter.ToId;
	                    process.userdata.ToName=getCharacter.ToName;
	                    process=Hotfix.IO.playercharacterManager.GetProcesserCharacter(getCharacter.Id);
	                    // Starts the next leg toward the record's ToX and ToY.
	                    process.Move(new TencentMap.CoordinateSystem.Coordinate(getCharacter.ToX,getCharacter.ToY));
	                    
	            }
	            else
	            {
	                // On a non-success code the server's info is logged and no state changes.
	                Debug.Log(jsonresult.info.ToString());
	            }
	        }
    	}
    }
}
