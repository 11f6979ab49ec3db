/// <summary>玩家（/login 的回复，Store.User）</summary>
public class User : JsonModel
{
    /// <summary>
    /// Public fields are filled from JSON by name, and ToString writes them back as JSON through
    /// JsonModel.
    /// </summary>
    public int Id;
    /// <summary>昵称，空则要先起名</summary>
    public string Nick;
    public bool Gender;
    public int Gold;
    /// <summary>钻石</summary>
    public int Money;
    /// <summary>传单</summary>
    public int Leaflets;
    public int Level;
    public int Exp;
    /// <summary>注册时间 "yyyy-MM-ddTHH:mm:ss"</summary>
    public string Regtime;
}
