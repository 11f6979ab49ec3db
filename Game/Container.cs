/// <summary>店里的货架（Store.Containers）</summary>
public class Container : JsonModel
{
    /// <summary>
    /// Util.GetStoreById keys UserData.containers by this Id, so when two containers in one store
    /// share an Id, the last one read is kept.
    /// </summary>
    public int Id;
    public string Name;
    public string Img;
    /// <summary>商品类型 0..8</summary>
    public int MainType;
    public int Position;
    public int Level;
    /// <summary>货架上的商品</summary>
    public JsonArray<UserItem> UserItems;
    /// <summary>在此货架的店员，没有则为 null</summary>
    public UserCharacter UserCharacter;
}
