using UnityEngine;
using Hotfix;

public class BuildingModel : BuildingBase
{
    public SpriteRenderer spriterenderer;
    public SpriteRenderer explore;
    public TencentMap.CoordinateSystem.Coordinate coordinate;
    public Building data;
    public FollowBuildingPanel followBuildingPanel;

    void Awake()
    {
        spriterenderer = GameUtil.GetComponent<SpriteRenderer>(gameObject);
        explore = GameUtil.GetChildComponent<SpriteRenderer>(gameObject, "explore");
        GameUtil.SetBackground(UnityEngine.Random.Range(100,106).ToString(), spriterenderer, AssetType.Sprite);
        followBuildingPanel=GameUtil.AddComponent<FollowBuildingPanel>(Model.IO.assetManager.LoadGameObject("FollowBuildingPanel", false, Model.IO.gui.transform, true, AssetType.Prefab));
        followBuildingPanel.gameObject.SetActive(false);
    }

    public void InitStore(Building data,TencentMap.CoordinateSystem.Coordinate coordinate)
    {
        this.data=data;
        this.coordinate=coordinate;
        GameObject gameObject=Model.IO.assetManager.LoadGameObject("FollowBuildingBtn", true, Model.IO.gui.transform, true, AssetType.Prefab,AssetType.ArtWork);
        FollowBuildingBtn buildingbtn=GameUtil.AddComponent<FollowBuildingBtn>(gameObject);
        buildingbtn.InitBtn(this);
        InitRefresh();
    }

    public void InitRefresh()
    {
        if(!data.UnLock)
        {
            explore.gameObject.SetActive(true);
            spriterenderer.color=new Color(150f/255,150f/255,150f/255);
            followBuildingPanel.gameObject.SetActive(false);
        }
        else
        {
            explore.gameObject.SetActive(false);
            spriterenderer.color=new Color(1,1,1);
            followBuildingPanel.gameObject.SetActive(true);
            followBuildingPanel.InitPanel(this);
        }
        if(data.SelfBuilding)
        {
            explore.gameObject.SetActive(false);
            spriterenderer.color=new Color(1,1,1);
            followBuildingPanel.gameObject.SetActive(true);
            followBuildingPanel.InitPanel(this);
        }
    }

    public void InitScale(int salceValue)
    {
        transform.localPosition=Model.IO.mapcontrollerManager.ConvertCoordinateToWorld(coordinate);
        transform.localScale=new Vector3(salceValue*2,salceValue*2,salceValue*2);
        Vector2 pos2 = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(Model.IO.gui.transform as RectTransform,pos2, null, out pos2))
        {
            pos2.y+=300;
        }
    }
}
