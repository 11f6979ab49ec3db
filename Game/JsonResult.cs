/// <summary>
/// 服务器每个回复的外壳 {"code":1,"info":...}。
/// info 是 JToken（对象、数组）或普通的字符串、数字；info.ToString() 给出原始内容。
/// </summary>
public class JsonResult
{
    /// <summary>1 = 成功，0 = 拒绝</summary>
    public int code;
    /// <summary>回复内容，或拒绝的原因</summary>
    public object info;
}
