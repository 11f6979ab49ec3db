/// <summary>店铺经营统计（/profit）</summary>
public class Statistics : JsonModel
{
    /// <summary>总交易额（拼写照客户端）</summary>
    public int ToalEarn;
    /// <summary>
    /// Plain counters; together with ToalEarn and ProfitRate they form ToString's JSON object.
    /// </summary>
    public int TotalBuyTimes;
    public int TotalGuest;
    /// <summary>利润率，负数 = 亏损</summary>
    public float ProfitRate;
}
