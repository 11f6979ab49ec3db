/// <summary>摆摊台</summary>
public class TradeTable : JsonModel
{
    /// <summary>
    /// Table identifier; ToString serializes it together with the UserItems array.
    /// </summary>
    public int Id;
    /// <summary>摆出来卖的商品</summary>
    public UserItem[] UserItems;
}
