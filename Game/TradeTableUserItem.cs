/// <summary>摆摊列表的一项（/tradeTableList）</summary>
public class TradeTableUserItem : JsonModel
{
    /// <summary>
    /// The store holding this listing, paired with the listed UserItem.
    /// </summary>
    public int StoreId;
    public UserItem UserItem;
}
