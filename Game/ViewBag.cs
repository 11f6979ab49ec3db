/// <summary>可以卸货的背包：一个店铺或一名配送员所带的货（/viewBag）</summary>
public class ViewBag : JsonModel
{
    /// <summary>背包主人（UserCharacter）的 Id，作 ucid、tarId 传回</summary>
    public int Id;
    public string Name;
    /// <summary>false = 不能选</summary>
    public bool Ok;
    /// <summary>作 tarType 传回</summary>
    public bool Type;
    /// <summary>
    /// UserItems stays null when the JSON leaves it out.
    /// </summary>
    public JsonArray<UserItem> UserItems;
}
