/// <summary>
/// 店铺模型对外的样子：店铺数据和刷新（StoreModel 实现）
/// </summary>
public interface IStore
{
    /// <summary>
    /// 店铺数据
    /// </summary>
    Store data { get; }

    /// <summary>
    /// 按数据刷新店铺的显示
    /// </summary>
    void InitRefresh();
}
