/*
 * Empty MonoBehaviour base that TradeTableModel derives from; it adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using TencentMap;
using TencentMap.CoordinateSystem;

public class TradeTableBase : MonoBehaviour
{
}
