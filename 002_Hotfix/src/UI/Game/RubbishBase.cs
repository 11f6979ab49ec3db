/*
 * Empty MonoBehaviour base that RubbishModel derives from; it adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Networking;
using TencentMap.CoordinateSystem;
using DG.Tweening;
using UnityEngine.UI;
using Newtonsoft.Json;
using TencentMap;
using UnityEngine.EventSystems;

public class RubbishBase : MonoBehaviour
{
}
