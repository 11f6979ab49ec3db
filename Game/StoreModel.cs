/// <summary>
/// StoreModel 的 IStore 部分：data 在 StoreModel 里是字段，这里把它交给接口
/// </summary>
public partial class StoreModel
{
    Store IStore.data => data;
}
