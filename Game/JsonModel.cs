using Newtonsoft.Json;

/// <summary>
/// 服务器数据类的基类：ToString() 返回对象的 JSON，
/// 好让代码里 JsonConvert.DeserializeObject&lt;T&gt;(x.F.ToString()) 的再解析照样可用。
/// </summary>
public abstract class JsonModel
{
    /// <summary>该对象的 JSON 文本</summary>
    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
