/*
 * Wraps Json.NET with one settings object, built once in the static constructor, so every
 * serialize and deserialize call writes and reads dates in the same fixed pattern without
 * fractional seconds or time-zone offset.
 */
using Newtonsoft.Json;
using UnityEngine.Events;
using UnityEngine;

public static class JsonHelperPlus
{
    private static readonly JsonSerializerSettings MyJsonSerializerSettings;

    static JsonHelperPlus()
    {
        MyJsonSerializerSettings = new JsonSerializerSettings();
        var timeConverter = new Newtonsoft.Json.Converters.IsoDateTimeConverter()
        { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
        MyJsonSerializerSettings.Converters.Add(timeConverter);
    }

    /// <summary>
    /// json字符串--->对象
    /// </summary>
    /// <typeparam name="T">想要装换的类型</typeparam>
    /// <param name="json">json字符串</param>
    /// <returns>反序列化的对象</returns>
    public static T FromJson<T>(string json)
    {
        // Null or empty input returns default(T), which is null for reference types, without
        // calling Json.NET; other malformed text still reaches the deserializer.
        if (string.IsNullOrEmpty(json))
            return default(T);
        return JsonConvert.DeserializeObject<T>(json, MyJsonSerializerSettings);
    }


    /// <summary>
    /// 对象  --->  json
    /// </summary>
    /// <typeparam name="T">json序列化对象的类型</typeparam>
    /// <param name="data">需要序列化的对象</param>
    /// <returns>序列化后的json字符串</returns>
    public static string ToJson<T>(T data)
    {
        // 设置存储的时候的时间格式，内置格式是这种"2012-07-07T21:48:57.9209322+08:00"读取时候会抛出异常
        return JsonConvert.SerializeObject(data, MyJsonSerializerSettings);
    }
}
