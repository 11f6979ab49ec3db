/// <summary>顾客（/customers、Report.Guest）</summary>
public class Customer : JsonModel
{
    /// <summary>
    /// Public fields, including Rubbish, appear in the JSON that the inherited ToString produces.
    /// </summary>
    public int Id;
    public string Name;
    public int BigType;
    /// <summary>解锁该顾客的店铺等级，各不相同</summary>
    public int UnLockLevel;
    /// <summary>顾客离开时丢下的垃圾（客户端设置）</summary>
    public Rubbish Rubbish;
}
