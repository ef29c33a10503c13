/*
 * Generic event hub keyed by T, where each key holds one multicast delegate. add and release
 * combine or remove handlers of one fixed Callback signature. broadcast invokes the chain only
 * when the stored delegate matches the number of arguments it is called with.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按键派发的事件：add 注册、release 注销、broadcast 派发给该键的所有监听（0 到 3 个参数）
/// </summary>
public class EventNotifyBase<T>
{
    private Dictionary<T, Delegate> _events = new Dictionary<T, Delegate>();

    private void Add(T key, Delegate handler)
    {
        Delegate d;
        _events.TryGetValue(key, out d);
        // Combine with a null d yields the handler itself; combining a handler of a different
        // Callback type onto an existing key throws, so each key keeps one signature.
        _events[key] = Delegate.Combine(d, handler);
    }

    private void Release(T key, Delegate handler)
    {
        Delegate d;
        if (_events.TryGetValue(key, out d))
        {
            // Remove drops the last matching occurrence, so a handler added twice needs two
            // releases.
            d = Delegate.Remove(d, handler);
            if (d == null)
            {
                // Emptied keys are removed, so later broadcasts find nothing rather than a null
                // entry.
                _events.Remove(key);
            }
            else
            {
                _events[key] = d;
            }
        }
    }

    private D Get<D>(T key) where D : class
    {
        Delegate d;
        if (!_events.TryGetValue(key, out d))
        {
            return null;
        }
        D handler = d as D;
        if (handler == null)
        {
            // On a signature mismatch the error is logged and null returned, so the broadcast does
            // nothing.
            Debug.LogError("Broadcast " + key + " with other arguments than its listeners take: " + d.GetType());
        }
        return handler;
    }

    public void add(T key, Callback handler) { Add(key, handler); }
    public void add<A>(T key, Callback<A> handler) { Add(key, handler); }
    public void add<A, B>(T key, Callback<A, B> handler) { Add(key, handler); }
    public void add<A, B, C>(T key, Callback<A, B, C> handler) { Add(key, handler); }

    public void release(T key, Callback handler) { Release(key, handler); }
    public void release<A>(T key, Callback<A> handler) { Release(key, handler); }
    public void release<A, B>(T key, Callback<A, B> handler) { Release(key, handler); }
    public void release<A, B, C>(T key, Callback<A, B, C> handler) { Release(key, handler); }

    public void broadcast(T key)
    {
        Callback h = Get<Callback>(key);
        if (h != null) h();
    }

    public void broadcast<A>(T key, A a)
    {
        Callback<A> h = Get<Callback<A>>(key);
        if (h != null) h(a);
    }

    public void broadcast<A, B>(T key, A a, B b)
    {
        Callback<A, B> h = Get<Callback<A, B>>(key);
        if (h != null) h(a, b);
    }

    public void broadcast<A, B, C>(T key, A a, B b, C c)
    {
        Callback<A, B, C> h = Get<Callback<A, B, C>>(key);
        if (h != null) h(a, b, c);
    }
}
