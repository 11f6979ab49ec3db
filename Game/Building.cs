/// <summary>地图上的商场（/viwe）</summary>
public class Building : JsonModel
{
    /// <summary>
    /// Public fields are written by name into the JSON that ToString returns.
    /// </summary>
    public int Id;
    public string Name;
    public int LayerNum;
    /// <summary>楼层布局 0..4</summary>
    public int Sharp;
    public bool SelfBuilding;
    public bool UnLock;
}
