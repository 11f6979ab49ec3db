/*
 * Represents one piece of rubbish. InitRubbish stores its record and adds a 1x1 box collider
 * shifted half a unit left. OnAddCleanValue replaces the object with a Rubbished prefab placed
 * half a unit higher, destroys the rubbish and plays a sound on the new object.
 */
using UnityEngine;
using UnityEngine.Networking;
using TencentMap.CoordinateSystem;
using DG.Tweening;
using UnityEngine.UI;
using Newtonsoft.Json;
using TencentMap;
using UnityEngine.EventSystems;
using Hotfix;

public class RubbishModel:RubbishBase
{
    public SpriteRenderer spriterenderer;
    public Rubbish data;
    private void Awake()
    {
        spriterenderer = GameUtil.GetComponent<SpriteRenderer>(gameObject);
    }
    public void InitRubbish(Rubbish data)
    {
        this.data = data;
        InitRefresh();
        BoxCollider2D box = GameUtil.AddComponent<BoxCollider2D>(gameObject);
        box.size = new Vector2(1,1);
        box.offset = new Vector2(-0.5f, 0);
    }
    public void InitRefresh()
    {
    }

    public void OnAddCleanValue()
    {
        GameObject go = IO.assetManager.LoadGameObject("Rubbished", true, true, AssetType.Prefab);
        // The position is read before the destroy call and raised 0.5 units, so the effect appears
        // just above where the rubbish was.
        go.transform.localPosition = transform.localPosition + new Vector3(0, 0.5f, 0);
        GameUtil.SafeDestroy(gameObject);
        go.AddComponent<RubbishedModel>().PlayAudio("扫地");
    }
}
