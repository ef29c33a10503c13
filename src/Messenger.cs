/// <summary>
/// 全局按名字派发的消息
/// </summary>
public static class Messenger
{
    /// <summary>
    /// This channel is separate from every Messenger&lt;T&gt;, so a listener added here never hears
    /// a broadcast sent through the generic class.
    /// </summary>
    private static EventNotifyBase<string> _notify = new EventNotifyBase<string>();

    public static void AddListener(string eventType, Callback handler) { _notify.add(eventType, handler); }
    public static void RemoveListener(string eventType, Callback handler) { _notify.release(eventType, handler); }
    public static void Broadcast(string eventType) { _notify.broadcast(eventType); }
}

/// <summary>
/// 带一个参数的全局消息
/// </summary>
public static class Messenger<T>
{
    /// <summary>
    /// Each closed type such as Messenger&lt;int&gt; has its own static channel, so listeners are
    /// matched by both the event name and T.
    /// </summary>
    private static EventNotifyBase<string> _notify = new EventNotifyBase<string>();

    public static void AddListener(string eventType, Callback<T> handler) { _notify.add(eventType, handler); }
    public static void RemoveListener(string eventType, Callback<T> handler) { _notify.release(eventType, handler); }
    public static void Broadcast(string eventType, T arg1) { _notify.broadcast(eventType, arg1); }
}
