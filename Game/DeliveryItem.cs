using Newtonsoft.Json;

/// <summary>配送单或购物车的一项</summary>
public class DeliveryItem : JsonModel
{
    /// <summary>目录商品的 Id（UserData.storerules 的键）</summary>
    public int Id;
    public Item Item;
    public int Amount;
    /// <summary>
    /// 所属配送单（不带商品的浅拷贝）。读到 null 时保留一个空的 Delivery，
    /// 因为 DeliveryListPanel、ArrivalTimePanel 不判空就 ToString() 再解析。
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore, ReferenceLoopHandling = ReferenceLoopHandling.Ignore)]
    public Delivery Delivery;

    public DeliveryItem()
    {
        Delivery = new Delivery();
    }

    public DeliveryItem(Item item, int amount)
    {
        Id = item.Id;
        Item = item;
        Amount = amount;
    }

    public DeliveryItem(Item item) : this(item, 0)
    {
    }
}
