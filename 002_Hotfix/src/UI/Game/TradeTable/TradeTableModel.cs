/*
 * Sets up a trade table object: Awake caches its SpriteRenderer, and InitContainer stores the
 * TradeTable record, runs the refresh (which is currently empty) and then adds a BoxCollider2D so
 * the object has a 2D collider.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using TencentMap;
using TencentMap.CoordinateSystem;
using Hotfix;

public class TradeTableModel : TradeTableBase
{
    public SpriteRenderer spriterenderer;
    public TradeTable data;
    private void Awake()
    {
        spriterenderer = GameUtil.GetComponent<SpriteRenderer>(gameObject);
    }
    public void InitContainer(TradeTable data)
    {
        this.data = data;
        InitRefresh();
        GameUtil.AddComponent<BoxCollider2D>(gameObject);
    }
    public void InitRefresh()
    {
        
    }
}
