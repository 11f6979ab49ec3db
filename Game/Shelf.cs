/// <summary>货架目录的一项（/shelfs）</summary>
public class Shelf : JsonModel
{
    /// <summary>
    /// Public fields map to JSON keys by name, and reading also accepts keys in other letter case.
    /// </summary>
    public string Name;
    public int BigType;
    public int MainType;
    public int Price;
    public string Img;
}
