/// <summary>某商品在批发商店的限购</summary>
public class StoreRule : JsonModel
{
    /// <summary>还能买的数量</summary>
    public int ResidueBuy;
}
