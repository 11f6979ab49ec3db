/*
 * Reads and writes JsonArray<T> as a bare JSON array. Reading deserialises the token as T[] and
 * hands it to the wrapper's constructor by reflection. Writing serialises each element with the
 * same serializer, so its settings and converters apply.
 */
using System;
using System.Collections;
using Newtonsoft.Json;

/// <summary>把 JsonArray&lt;T&gt; 读写成普通的 JSON 数组</summary>
public class JsonArrayConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(JsonArray<>);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        // A JSON null gives a null field, not an empty wrapper.
        if (reader.TokenType == JsonToken.Null)
            return null;
        // Example: for JsonArray<Container> this is Container[].
        Type arrayType = objectType.GetGenericArguments()[0].MakeArrayType();
        return Activator.CreateInstance(objectType, serializer.Deserialize(reader, arrayType));
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        writer.WriteStartArray();
        foreach (object item in (IEnumerable)value)
            serializer.Serialize(writer, item);
        writer.WriteEndArray();
    }
}
