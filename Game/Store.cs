/// <summary>店铺（/storesByBuilding、/myStoreList、/BuyedStores、/store）</summary>
public class Store : JsonModel
{
    public int Id;
    public string Name;
    /// <summary>楼层</summary>
    public int Layer;
    /// <summary>楼层上的位置（0..5）</summary>
    public int Slot;
    /// <summary>经营大类 1..6</summary>
    public int BigType;
    public int Level;
    /// <summary>0 = 营业中</summary>
    public int State;
    public bool systemStore;
    public int MaxRepertory;
    /// <summary>各货架类型已解锁的等级，9 个整数的 CSV</summary>
    public string UnlockLevel;
    /// <summary>各货架类型在用的等级，CSV</summary>
    public string UseLevel;
    /// <summary>各商品类型已解锁的等级，CSV</summary>
    public string UnlockItemLevel;
    /// <summary>各商品类型在售的等级，CSV</summary>
    public string UseItemLevel;
    /// <summary>各店员类型已解锁的等级，3 个整数的 CSV</summary>
    public string UnlockCharacterLevel;
    /// <summary>各店员类型上岗的等级，CSV</summary>
    public string UseCharacterLevel;
    public string LastRefreshRulesTime;
    public string LastRefreshShopSeedTime;
    /// <summary>店主，空位为 null</summary>
    public User User;
    /// <summary>
    /// Reads and writes as a plain JSON array through JsonArray's converter. It is null when the
    /// key is missing or null.
    /// </summary>
    public JsonArray<Container> Containers;
    /// <summary>店长</summary>
    public UserCharacter Manager;
    /// <summary>迎宾</summary>
    public UserCharacter DoorKeeper;

    /// <summary>
    /// Leaves every field at its default, so State starts at 0.
    /// </summary>
    public Store()
    {
    }

    /// <summary>楼层上的空位</summary>
    public Store(int Id, int Slot)
    {
        // Only Id and Slot are set. User stays null, which marks an empty slot, State stays 0 and
        // Containers stays null. RemoveStore passes the slot for both values.
        this.Id = Id;
        this.Slot = Slot;
    }
}
