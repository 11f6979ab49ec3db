/*
 * Empty MonoBehaviour base for building components; it adds no members.
 */
using UnityEngine;
using UnityEngine.UI;
using TencentMap.CoordinateSystem;
using System;
using Newtonsoft.Json;
using UnityEngine.Networking;
using Random = UnityEngine.Random;
using TencentMap.Utils;

public class BuildingBase : MonoBehaviour
{
}
