/*
 * Wraps Timer with millisecond delays and generated unique names. Mode timers keep their names in
 * a list until they fire, so RemoveAllModeList can cancel every pending one at once.
 */
using System.Collections.Generic;

/// <summary>
/// 毫秒计时器，回调走 Timer（ignoreTimeScale 时不受 timeScale 影响）；模式计时器可由 RemoveAllModeList 一次取消
/// </summary>
public class TimerSystem
{
    public static readonly TimerSystem Inst = new TimerSystem();

    private List<string> _modeTimers = new List<string>();
    private int _next;

    public void AddTimer(int milliseconds, Callback callback, bool ignoreTimeScale = false)
    {
        // The counter makes every name unique, so deleting by name hits exactly one timer.
        Add(milliseconds, callback, ignoreTimeScale, "TimerSystem_" + _next++);
    }

    public void AddModeTimer(int milliseconds, Callback callback, bool ignoreTimeScale = false)
    {
        string name = "TimerSystem_Mode_" + _next++;
        _modeTimers.Add(name);
        Add(milliseconds, callback, ignoreTimeScale, name);
    }

    public void RemoveAllModeList()
    {
        for (int i = 0; i < _modeTimers.Count; i++)
        {
            Timer.DelTimer(_modeTimers[i]);
        }
        _modeTimers.Clear();
    }

    private void Add(int milliseconds, Callback callback, bool ignoreTimeScale, string name)
    {
        // Example: 250 ms becomes a 0.25-second Timer.
        Timer.AddTimer(milliseconds / 1000f, name, ignoreTimeScale).OnCompleted(() =>
        {
            // Firing drops the name from the mode list; for plain timers the Remove finds nothing.
            _modeTimers.Remove(name);
            callback();
        });
    }
}
