/*
 * Represents a processing site on the map. Awake caches the object's sprite and the sprite of its
 * explore child, and creates a hidden FollowBuildingPanel under the GUI. InitProcessing stores the
 * record and coordinate, creates a FollowProcessingBtn bound to this model, then refreshes.
 * InitRefresh switches between a locked look (explore marker shown, sprite dimmed, panel hidden)
 * and an unlocked look (marker hidden, full colour, panel shown and bound to this model).
 * InitScale positions and scales the object from its stored coordinate.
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

public class ProcessingModel : ProcessingBase
{
    public SpriteRenderer spriterenderer;
    public SpriteRenderer explore;
    public Coordinate coordinate;
    public Processing data;
    public FollowBuildingPanel followBuildingPanel;
    private void Awake()
    {
        spriterenderer = GameUtil.GetComponent<SpriteRenderer>(gameObject);
        explore = GameUtil.GetChildComponent<SpriteRenderer>(gameObject, "explore");
        // The panel is created here in Awake, so InitRefresh can show or hide it later.
        followBuildingPanel = GameUtil.AddComponent<FollowBuildingPanel>(IO.assetManager.LoadGameObject("FollowBuildingPanel", false, IO.gui.transform,true,AssetType.UI));
        followBuildingPanel.gameObject.SetActive(false);
    }
    public void InitProcessing(Processing data,Coordinate coordinate)
    {
        this.data = data;
        this.coordinate = coordinate;
        // follow is not declared in this class, so it comes from ProcessingBase.
        follow = GameUtil.AddComponent<FollowProcessingBtn>(IO.assetManager.LoadGameObject("FollowProcessingBtn", true, IO.gui.transform, true, AssetType.UI, AssetType.Image));
        follow.InitBtn(this);
        InitRefresh();
    }
    public void InitRefresh()
    {
        if (data.UnLock == false)
        {
            explore.gameObject.SetActive(true);
            // Each channel is 50/255 ≈ 0.196, which tints the sprite dark grey while the site is
            // locked.
            spriterenderer.color = new Color(50f/255, 50f/255, 50f/255);
            followBuildingPanel.gameObject.SetActive(false);
        }
        else
        {
            explore.gameObject.SetActive(false);
            spriterenderer.color = Color.white;
            followBuildingPanel.gameObject.SetActive(true);
            // The panel is bound to this model only once the site is unlocked.
            followBuildingPanel.InitPanel(this);
        }
    }

    public void InitScale(int scaleValue)
    {
        // The position is derived from the stored coordinate, so InitProcessing must have run
        // first; the scale is uniform, e.g. 2 gives (2, 2, 2).
        transform.localPosition = IO.mapcontrollerManager.ConvertCoordinateToWorld(coordinate);
        transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
        Vector2 pos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        bool isRect = RectTransformUtility.ScreenPointToLocalPointInRectangle(IO.gui.transform as RectTransform, pos, null, out pos);
        if (isRect)
        {
            pos.y += 300;
        }
    }
}
