/*
 * A map building component that picks a random sprite and, on Awake, creates a hidden floating
 * info panel under the GUI. InitBuilding stores the building's data and coordinate, adds a follow
 * button and refreshes the building's look. InitRefresh greys the sprite and shows the explore
 * marker while the building is locked, and shows the info panel once it is unlocked or owned by
 * the player. InitScale moves the building to its map position through the map controller and
 * scales it to match the current zoom value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TencentMap.CoordinateSystem;
using Random = UnityEngine.Random;

/// <summary>
/// 业务楼模块 单个业务场所
/// </summary>
public partial class BuildingModel : BuildingBase
{
    public SpriteRenderer spriterenderer;
    public SpriteRenderer explore;
    public Coordinate coordinate;
    public Building data;
    public FollowBuildingPanel followBuildingPanel;
    void Awake()
    {
        spriterenderer = Hotfix.GameUtil.GetComponent<SpriteRenderer>(gameObject);
        explore = Hotfix.GameUtil.GetChildComponent<SpriteRenderer>(gameObject, "explore");
        // Integer Random.Range excludes the upper bound, so the sprite name is one of 100 to 105.
        Hotfix.GameUtil.SetBackground(Random.Range(100, 106).ToString(), spriterenderer, AssetType.Building);

        followBuildingPanel = Hotfix.GameUtil.AddComponent<FollowBuildingPanel>(Model.IO.assetManager.LoadGameObject("FollowBuildingPanel", false, Model.IO.gui.transform, true, AssetType.UI));
        followBuildingPanel.gameObject.SetActive(false);
    }
    //初始化信息
    public void InitBuilding(Building data,Coordinate coordinate)
    {
        this.data = data;
        this.coordinate = coordinate;
        FollowBuildingBtn btn= Hotfix.GameUtil.AddComponent<FollowBuildingBtn>(Model.IO.assetManager.LoadGameObject("FollowBuildingBtn", true, Model.IO.gui.transform, true, AssetType.UI, AssetType.Button));
        btn.InitBtn(this);
        InitRefresh();
    }
    //初始化面板
    public void InitRefresh()
    {
        // The locked look uses a grey tint of 150/255 (about 59%) on each channel and keeps the
        // panel hidden.
        if (!data.UnLock)
        {
            explore.gameObject.SetActive(true);
            spriterenderer.color = new Color(150.0f / 255.0f, 150 / 255.0f, 150.0f / 255.0f);
            followBuildingPanel.gameObject.SetActive(false);
        }
        else
        {
            explore.gameObject.SetActive(false);
            spriterenderer.color = Color.white;
            followBuildingPanel.gameObject.SetActive(true);
            followBuildingPanel.InitPanel(this);
        }
        // SelfBuilding overrides the locked look, so the player's own building appears unlocked
        // even when UnLock is false.
        if (data.SelfBuilding)
        {
            explore.gameObject.SetActive(false);
            spriterenderer.color = Color.white;
            followBuildingPanel.gameObject.SetActive(true);
            followBuildingPanel.InitPanel(this);
        }

    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="scaleValue"></param>
    public void InitScale(int scaleValue)
    {
        transform.localPosition  = Model.IO.mapcontrollerManager.ConvertCoordinateToWorld(coordinate);

        // Uniform scale of twice the value, e.g. scaleValue 3 gives 6 on each axis.
        transform.localScale = new Vector3(scaleValue * 2, scaleValue * 2, scaleValue * 2);

        Vector2 pos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        bool isRect = RectTransformUtility.ScreenPointToLocalPointInRectangle(Model.IO.gui.transform as RectTransform, pos, null, out pos);
        if (isRect)
        {
            pos.y += 300;
        }
    }
    
    
}
