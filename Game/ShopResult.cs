/// <summary>批发商店的回复（/shop、/characterShop）</summary>
public class ShopResult : JsonModel
{
    /// <summary>JSON 的 Item[]（/shop）或 Character[]（/characterShop）</summary>
    public object ShopItems;
    /// <summary>JSON 对象，目录商品 Id → StoreRule</summary>
    public object StoreRules;
}
