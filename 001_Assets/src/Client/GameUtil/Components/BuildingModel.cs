using UnityEngine;
using Hotfix;

public partial class BuildingModel : BuildingBase
{

    public void InitStore(Building data,TencentMap.CoordinateSystem.Coordinate coordinate)
    {
        this.data=data;
        this.coordinate=coordinate;
        GameObject gameObject=Model.IO.assetManager.LoadGameObject("FollowBuildingBtn", true, Model.IO.gui.transform, true, AssetType.Prefab,AssetType.ArtWork);
        FollowBuildingBtn buildingbtn=GameUtil.AddComponent<FollowBuildingBtn>(gameObject);
        buildingbtn.InitBtn(this);
        InitRefresh();
    }
}
