/// <summary>升级经验表的一行（/explist），下标 = 玩家等级 - 1</summary>
public class Explist : JsonModel
{
    /// <summary>升到下一级所需经验</summary>
    public int Exp;
}
