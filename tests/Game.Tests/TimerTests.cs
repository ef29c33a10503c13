/*
 * Checks that timers fire their callbacks as Host.Run advances steps: Timer entries are named and
 * can be deleted by name, while TimerSystem keeps plain, mode and real-time timers.
 */
using UnityEngine;
using Xunit;

public class TimerTests : GameTest
{
    [Fact]
    public void TimerFiresOnceAfterItsDelayAndADeletedOneNever()
    {
        int fired = 0;
        int deleted = 0;
        Timer.AddTimer(0.5f, "a").OnCompleted(() => fired++);
        Timer.AddTimer(0.5f, "b").OnCompleted(() => deleted++);
        Timer.DelTimer("b");

        // The 0.5 s delay ends between the 14th and 16th step, and the timer never fires again.
        // Only the timer deleted by name stays silent.
        Host.Run(14);
        Assert.Equal(0, fired);
        Host.Run(2);
        Assert.Equal(1, fired);
        Host.Run(30);
        Assert.Equal(1, fired);
        Assert.Equal(0, deleted);
    }

    [Fact]
    public void ModeTimersAreCancelledTogether()
    {
        int plain = 0;
        int mode = 0;
        TimerSystem.Inst.AddTimer(100, () => plain++);
        TimerSystem.Inst.AddModeTimer(100, () => mode++);
        // Only timers added with AddModeTimer are cancelled; the plain one still fires.
        TimerSystem.Inst.RemoveAllModeList();

        Host.Run(10);
        Assert.Equal(1, plain);
        Assert.Equal(0, mode);
    }

    [Fact]
    public void RealTimeTimersRunWhileTheGameIsPaused()
    {
        int scaled = 0;
        int real = 0;
        // With timeScale at 0 only the timer flagged with true for real time advances.
        Time.timeScale = 0;
        TimerSystem.Inst.AddTimer(100, () => scaled++);
        TimerSystem.Inst.AddTimer(100, () => real++, true);

        Host.Run(10);
        Assert.Equal(0, scaled);
        Assert.Equal(1, real);
    }
}
