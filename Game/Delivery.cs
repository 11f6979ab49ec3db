/// <summary>一张配送单（/deliveryList）</summary>
public class Delivery : JsonModel
{
    public int Id;
    public int StoreId;
    public string FromName;
    public DeliveryState State;
    /// <summary>
    /// CommodityPanel.InitPanel makes one CommodityBtn for each entry here.
    /// </summary>
    public JsonArray<DeliveryItem> DeliveryItems;
}
