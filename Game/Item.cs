/*
 * A catalogue item record that prints itself as JSON through JsonModel. The seven-argument
 * constructor copies its arguments, then takes Level, SalePrice, UnlockPrice, OpenLevel and EXP
 * from the catalogue entry with the same Id in UserData.itemDict.
 */
using System.Linq;

/// <summary>商品目录的一项（/items）</summary>
public class Item : JsonModel
{
    public int Id;
    public string Name;
    /// <summary>大类 1..6</summary>
    public int BigType;
    /// <summary>类型 0..8</summary>
    public int MainType;
    /// <summary>等级，从 1 起</summary>
    public int Level;
    /// <summary>进价</summary>
    public int Price;
    public int SalePrice;
    public int UnlockPrice;
    /// <summary>需要的店铺等级</summary>
    public int OpenLevel;
    public int EXP;
    public string Img;
    public string Des;

    public Item()
    {
    }

    /// <summary>等级、售价、解锁价、开放等级和经验取自目录中同 Id 的商品</summary>
    public Item(int Id, string Name, int BigType, int MainType, int Price, string Img, string Des)
    {
        this.Id = Id;
        this.Name = Name;
        this.BigType = BigType;
        this.MainType = MainType;
        this.Price = Price;
        this.Img = Img;
        this.Des = Des;
        // Flattens itemDict's nested collections and takes the first item with this Id. First
        // throws InvalidOperationException when nothing matches, so the catalogue must be loaded
        // and must contain the Id.
        Item item = UserData.itemDict.Values.SelectMany(d => d.Values).SelectMany(l => l).First(i => i.Id == Id);
        Level = item.Level;
        SalePrice = item.SalePrice;
        UnlockPrice = item.UnlockPrice;
        OpenLevel = item.OpenLevel;
        EXP = item.EXP;
    }
}
