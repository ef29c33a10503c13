/*
 * JsonValue wraps a plain tree of Dictionary<string, object>, List<object> and primitive values.
 * JsonUtilityPlus.ToObject parses text with Newtonsoft JToken, and FromToken converts the tokens
 * into that tree. ToString serializes the tree back. JsonHelper lets Unity's JsonUtility read a
 * top-level array by wrapping it in an object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// 动态 JSON 值：对象是 Dictionary&lt;string, object&gt;，数组是 List&lt;object&gt;
/// </summary>
public class JsonValue
{
    public object value_;

    public JsonValue()
    {
        value_ = new Dictionary<string, object>();
    }

    public JsonValue(object value)
    {
        // Nested JsonValue wrappers are unwrapped, so value_ never holds another JsonValue.
        value_ = value is JsonValue ? ((JsonValue)value).value_ : value;
    }

    public static JsonValue Object()
    {
        return new JsonValue();
    }

    private Dictionary<string, object> Dict
    {
        get { return value_ as Dictionary<string, object>; }
    }

    public int Count
    {
        get { return Dict != null ? Dict.Count : 0; }
    }

    public void Add(string key, object value)
    {
        // value_ must be an object here, otherwise Dict is null and this throws. An existing key
        // is overwritten.
        Dict[key] = value is JsonValue ? ((JsonValue)value).value_ : value;
    }

    public void Remove(string key)
    {
        Dict.Remove(key);
    }

    /// <summary>
    /// 不存在的键返回空值（IsNull 为 true）
    /// </summary>
    public JsonValue Get(string key)
    {
        object v;
        if (Dict != null && Dict.TryGetValue(key, out v))
        {
            return new JsonValue(v);
        }
        // A missing key and a non-object value both give a wrapper whose IsNull is true.
        return new JsonValue(null);
    }

    public bool IsNull()
    {
        return value_ == null;
    }

    /// <summary>
    /// 是否有某个键的值等于 value
    /// </summary>
    public bool IsGetValue(string value)
    {
        if (Dict == null)
        {
            return false;
        }
        foreach (object v in Dict.Values)
        {
            // Values are compared by their ToString form, so a stored number 5 matches "5".
            if (v != null && v.ToString() == value)
            {
                return true;
            }
        }
        return false;
    }

    public string[] GetKeys()
    {
        // The keys are copied, so a caller can add or remove keys while looping over the result.
        return Dict != null ? new List<string>(Dict.Keys).ToArray() : new string[0];
    }

    public string GetString()
    {
        return value_ == null ? string.Empty : value_.ToString();
    }

    public int GetInt()
    {
        return value_ == null ? 0 : ValueParseTool.ToInt(value_.ToString());
    }

    /// <summary>
    /// Newtonsoft 的解析结果转为字典、列表和基本值
    /// </summary>
    public static object FromToken(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                Dictionary<string, object> dict = new Dictionary<string, object>();
                foreach (JProperty p in ((JObject)token).Properties())
                {
                    dict[p.Name] = FromToken(p.Value);
                }
                return dict;
            case JTokenType.Array:
                List<object> list = new List<object>();
                foreach (JToken t in (JArray)token)
                {
                    list.Add(FromToken(t));
                }
                return list;
            case JTokenType.Null:
                return null;
            default:
                // Newtonsoft returns whole numbers as long and decimals as double, so callers
                // compare by text or convert, as GetInt does.
                return ((JValue)token).Value;
        }
    }
}

public static class JsonUtilityPlus
{
    public static string ToString(JsonValue value)
    {
        return JsonConvert.SerializeObject(value.value_);
    }

    /// <summary>
    /// 空字符串得到一个空对象
    /// </summary>
    public static JsonValue ToObject(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return JsonValue.Object();
        }
        return new JsonValue(JsonValue.FromToken(JToken.Parse(json)));
    }
}

public static class JsonHelper
{
    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }

    /// <summary>
    /// JsonUtility 不能直接读数组：wrapped 为 false 时先包成 {"array": ...}
    /// </summary>
    public static T[] getJsonArray<T>(string json, bool wrapped = false)
    {
        if (!wrapped)
        {
            // For example, "[1,2]" becomes {"array":[1,2]}. Pass wrapped as true when the text
            // already has an "array" field.
            json = "{\"array\":" + json + "}";
        }
        return JsonUtility.FromJson<Wrapper<T>>(json).array;
    }
}
