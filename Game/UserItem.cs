/// <summary>玩家拥有的一批商品（仓库、货架、摆摊台、店员背包）</summary>
public class UserItem : JsonModel
{
    public int Id;
    public Item Item;
    public int Amount;
    /// <summary>售价</summary>
    public int Price;

    /// <summary>
    /// Newtonsoft uses this constructor when reading UserItem JSON; fields keep their defaults
    /// (null Item, zero counts) until filled.
    /// </summary>
    public UserItem()
    {
    }

    /// <summary>
    /// Copies each argument as given, without checks.
    /// </summary>
    public UserItem(int Id, Item item, int Amount, int Price)
    {
        this.Id = Id;
        this.Item = item;
        this.Amount = Amount;
        this.Price = Price;
    }
}
