using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Push-notification message. The JSON keys come from JsonProperty, so renaming a property keeps
/// the wire format.
/// </summary>
public class NotificationDataMsg
{
    /// <summary>
    /// 消息类型
    /// </summary>
    [JsonProperty("messageType")]
    public int MessageType { get; set; }

    /// <summary>
    /// 状态栏消息
    /// </summary>
    [JsonProperty("tickerStr")]
    public string TickerStr { get; set; }

    /// <summary>
    /// 标题
    /// </summary>
    [JsonProperty("titleStr")]
    public string TitleStr { get; set; }

    /// <summary>
    /// 内容
    /// </summary>
    [JsonProperty("contentStr")]
    public string ContentStr { get; set; }

    /// <summary>
    /// 通知时间
    /// </summary>
    [JsonProperty("time")]
    public System.DateTime Time { get; set; }
}
