/// <summary>配送路线两端的建筑种类，数值与服务器一致</summary>
public enum ArchitectureType
{
    /// <summary>
    /// The enum's default, so an unset ArchitectureType value reads as Public.
    /// </summary>
    Public = 0,
    /// <summary>商场（店铺）</summary>
    Building = 1,
    /// <summary>加工中心</summary>
    Processing = 2
}
