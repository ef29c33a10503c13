/*
 * Runs delayed callbacks from one static list: AddTimer registers a timer, OnCompleted chains its
 * callbacks, UpdateAllTimer advances every timer and fires and drops the due ones, and DelTimer
 * cancels timers by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计时器：AddTimer 后经过 delay 秒（游戏时间）完成一次（ignoreTimeScale 时按真实时间），由 TimerDriver 每帧驱动
/// </summary>
public class Timer
{
    private static List<Timer> _timers = new List<Timer>();

    private string _name;
    private float _delay;
    private float _elapsed;
    private Action _completed;
    private bool _ignoreTimeScale;

    public static Timer AddTimer(float delay, string name = "", bool ignoreTimeScale = false)
    {
        // 确保有每帧驱动计时器的 TimerDriver
        _ = TimerDriver.Get;
        Timer timer = new Timer();
        timer._name = name;
        timer._delay = delay;
        timer._ignoreTimeScale = ignoreTimeScale;
        _timers.Add(timer);
        return timer;
    }

    /// <summary>
    /// 删除同名的所有计时器，它们不再完成
    /// </summary>
    public static void DelTimer(string name)
    {
        _timers.RemoveAll(t => t._name == name);
    }

    public Timer OnCompleted(Action completed)
    {
        // Callbacks combine, so calling this twice runs both in order.
        _completed += completed;
        return this;
    }

    public static void UpdateAllTimer()
    {
        // Iterating a copy lets callbacks add or delete timers during the pass; timers added now
        // first advance on the next call.
        Timer[] timers = _timers.ToArray();
        for (int i = 0; i < timers.Length; i++)
        {
            Timer t = timers[i];
            // Skips timers deleted earlier in this pass by DelTimer or another callback.
            if (!_timers.Contains(t))
            {
                continue;
            }
            t._elapsed += t._ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            // A zero delay fires on the first update; the timer is removed before its callback
            // runs, so it fires once even if the callback throws.
            if (t._elapsed >= t._delay)
            {
                _timers.Remove(t);
                if (t._completed != null)
                {
                    t._completed();
                }
            }
        }
    }
}
