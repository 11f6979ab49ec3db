/// <summary>客流报告的一条（/report）</summary>
public class Report : JsonModel
{
    /// <summary>顾客（反序列化后为 JToken，再解析成 Customer）</summary>
    public object Guest;
    /// <summary>要去的店铺位置，-1 = 路过</summary>
    public int SlotIndex;
}
