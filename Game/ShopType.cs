/// <summary>批发商店的一个分类页签</summary>
public class ShopType : JsonModel
{
    /// <summary>大类 "1".."6"</summary>
    public string Index;
}
