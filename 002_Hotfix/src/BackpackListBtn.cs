/*
 * Holds one item type's list in the backpack: its scroll content and, per type, the array of slot
 * buttons. BuyPanel walks these arrays to refresh every slot after a purchase.
 */
using DG.Tweening;
using Hotfix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class BackpackListBtn : MonoBehaviour
{
    public int type;
    public GameObject Content;
    public Dictionary<int, BackpackItemBtn[]> backpackItemBtnDict;
    void Awake()
    {
        backpackItemBtnDict = new Dictionary<int, BackpackItemBtn[]>();
        Content = GameUtil.GetChildGameObject(gameObject, "Scroll View", "Viewport", "Content");
    }
    void Start()
    {

    }
}
