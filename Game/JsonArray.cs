/*
 * Wraps an array so it travels as a plain JSON array and converts implicitly to and from T[]. The
 * conversion back hands out the wrapped array itself, so writing through the result changes the
 * wrapper.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 嵌套数组字段（Store.Containers、Container.UserItems……）的包装：
/// 与 T[] 互相隐式转换，有 Length、索引器、可 foreach，ToString() 返回 JSON 数组，
/// 序列化时就是普通 JSON 数组。
/// </summary>
[JsonConverter(typeof(JsonArrayConverter))]
public class JsonArray<T> : IEnumerable<T>
{
    private readonly T[] items;

    public JsonArray(T[] items)
    {
        // Example: new JsonArray<int>(null).Length is 0, while the implicit conversion from a null
        // int[] gives null rather than an empty wrapper.
        this.items = items ?? new T[0];
    }

    /// <summary>元素个数</summary>
    public int Length
    {
        get { return items.Length; }
    }

    public static implicit operator JsonArray<T>(T[] items)
    {
        return items == null ? null : new JsonArray<T>(items);
    }

    public static implicit operator T[](JsonArray<T> array)
    {
        return array == null ? null : array.items;
    }

    public IEnumerator<T> GetEnumerator()
    {
        return ((IEnumerable<T>)items).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return items.GetEnumerator();
    }

    /// <summary>JSON 数组文本</summary>
    public override string ToString()
    {
        return JsonConvert.SerializeObject(items);
    }
}
