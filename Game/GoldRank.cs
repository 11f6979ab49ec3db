/// <summary>金币排行的一行（/rank）</summary>
public class GoldRank : JsonModel
{
    /// <summary>
    /// Nick and Gold are the only fields ToString writes to JSON.
    /// </summary>
    public string Nick;
    public int Gold;
}
