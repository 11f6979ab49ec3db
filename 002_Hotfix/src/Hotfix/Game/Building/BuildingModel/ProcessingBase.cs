/*
 * MonoBehaviour base for processing sites, holding each site's follow-UI button.
 */
using UnityEngine;
using UnityEngine.UI;
using TencentMap.CoordinateSystem;
using System;
using Newtonsoft.Json;
using UnityEngine.Networking;
using Random = UnityEngine.Random;

public class ProcessingBase : MonoBehaviour
{
    //跟随UI按钮
    public FollowProcessingBtn follow;


}
