/// <summary>顾客丢下的垃圾（客户端生成，不从服务器来）</summary>
public class Rubbish : JsonModel
{
    /// <summary>丢下它的顾客</summary>
    public int CustomerId;
    public int Amount;

    /// <summary>
    /// Stores both arguments as given, unchecked, so a zero or negative Amount is kept.
    /// </summary>
    public Rubbish(int CustomerId, int Amount)
    {
        this.CustomerId = CustomerId;
        this.Amount = Amount;
    }
}
