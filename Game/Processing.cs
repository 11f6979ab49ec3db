/// <summary>地图上的加工中心（/processingList）</summary>
public class Processing : JsonModel
{
    /// <summary>
    /// Each field keeps its type default (0, null, false) until assigned.
    /// </summary>
    public int Id;
    public string Name;
    public bool UnLock;
}
