/*
 * Models a sub-skill as a set of triggers sharing one caster, target, effect and event hub. Start
 * optionally waits a delay, then registers the sub-skill as running and hands its triggers to
 * SkillTriggerManager; OnUpdate finishes it once every trigger has ended, and a
 * SKILLTRIGGER_ON_END event finishes it early. Finish ends any leftover triggers and passes
 * control to the SkillPerf, whose subclasses recycle or keep the effect and start the next
 * sub-skills. Init must run before Start, since starting and finishing use Ctrl.
 */
using System.Collections.Generic;
using EventT;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 子技能：一组触发器和一个特效，结束后由 SkillPerf 决定接下来的子技能
/// </summary>
public class SubSkillBase
{
    /// <summary>
    /// 子技能事件（在 Notify 上）
    /// </summary>
    public enum SubSkillEvent : ushort
    {
        /// <summary>
        /// The following members take 131, 132 and so on, so inserting a member before the end
        /// shifts the ids of those after it.
        /// </summary>
        FxFly = 130,
        FxResetPos,
        Fire,
        FxHitTarget,
        BrokeAction_0,
    }

    /// <summary>
    /// 释放限制：Normal 在角色被控制时不能开始，None 没有限制
    /// </summary>
    public enum UseLimits
    {
        Normal,
        None,
    }

    public CharacterBaseCtrl Ctrl;
    public string MainSkillId;
    public string SubSkillId;
    /// <summary>
    /// Event hub shared by the sub-skill and its triggers; hit events and the end event travel
    /// through it.
    /// </summary>
    public EventNotifyBase<ushort> Notify = new EventNotifyBase<ushort>();
    public GameObject Fx;
    public SkillTarget SkillTarget;
    public SkillPerfBase SkillPerf;
    public SkillMain SkillMain;
    /// <summary>
    /// Caster position, set in Init and again when the triggers start; next-skill performers may
    /// also write it.
    /// </summary>
    public Vector3 InitPos;
    /// <summary>
    /// Read by SkillPerf_NextSkillKillReady; if it is never set, that performer starts no
    /// follow-up.
    /// </summary>
    public CharacterBaseCtrl LastHitPlayer;
    /// <summary>
    /// 每个目标（id）下一次可以被命中的时间
    /// </summary>
    public Dictionary<string, float> HitHistory = new Dictionary<string, float>();

    /// <summary>
    /// Starts empty so the loops and OthersEnded work before SetTriggers; with no triggers, the
    /// first OnUpdate after start finishes the sub-skill.
    /// </summary>
    protected SkillTriggerBase[] _triggers = new SkillTriggerBase[0];
    protected UseLimits _useLimits = UseLimits.Normal;
    protected float _startDelay;
    /// <summary>
    /// Together with _finished this makes StartTriggers and Finish each take effect at most once.
    /// </summary>
    private bool _started;
    private bool _finished;
    private bool _isFirst;

    /// <summary>
    /// isFirst 为 false 的是由前一段接上的子技能，不受释放限制
    /// </summary>
    public SubSkillBase(bool isFirst = true)
    {
        _isFirst = isFirst;
    }

    /// <summary>
    /// 被动技能的子技能
    /// </summary>
    public bool IsPassiveSkill
    {
        get { return SkillMain != null && SkillMain.IsPassive; }
    }

    public SkillTriggerBase[] Triggers
    {
        get { return _triggers; }
    }

    public bool IsFinished
    {
        get { return _finished; }
    }

    /// <summary>
    /// 除等待子技能结束的触发器（ILingerTrigger.Lingering）外，触发器都已结束
    /// </summary>
    public bool OthersEnded()
    {
        // Example: a running hit trigger plus a lingering SuckBlood gives false; once the hit
        // trigger ends it gives true, and an empty trigger array also gives true.
        return System.Array.TrueForAll(_triggers, t => t.TriggerState == TriggerState.End || (t is ILingerTrigger linger && linger.Lingering));
    }

    public void Init(CharacterBaseCtrl ctrl, string mainSkillId, string subSkillId)
    {
        Ctrl = ctrl;
        MainSkillId = mainSkillId;
        SubSkillId = subSkillId;
        // A null ctrl falls back to the origin for InitPos only.
        InitPos = ctrl != null ? ctrl.SelfTrans.position : Vector3.zero;
        // Subscribing here lets any trigger end the whole sub-skill by raising
        // SKILLTRIGGER_ON_END; the bool payload is ignored.
        Notify.add<bool>(EventID.SKILLTRIGGER_ON_END, OnEnd);
    }

    public void SetTriggers(params SkillTriggerBase[] triggers)
    {
        // The given array is stored as it is, not copied.
        _triggers = triggers;
    }

    public void SetSkillTarget(SkillTarget target)
    {
        SkillTarget = target;
    }

    /// <summary>
    /// 换成另一个目标（朝向、目标 id 和类型）
    /// </summary>
    public void Combine(SkillTarget target)
    {
        // Copies three fields into the existing target object, so every sub-skill sharing that
        // object sees the change; the start position is kept, and SkillTarget must already be set.
        SkillTarget.StartEuler = target.StartEuler;
        SkillTarget.TargetId = target.TargetId;
        SkillTarget.TargetType = target.TargetType;
    }

    public void SetUseLimits(UseLimits limits)
    {
        _useLimits = limits;
    }

    /// <summary>
    /// 开始前的延迟（秒）
    /// </summary>
    public void SetStartParam(float delay)
    {
        _startDelay = delay;
    }

    /// <summary>
    /// 在延迟后把触发器交给 SkillTriggerManager
    /// </summary>
    public virtual void Start(SkillMain main)
    {
        SkillMain = main;
        if (_startDelay > 0)
        {
            // The delay becomes whole milliseconds, so 0.25 gives 250; as a mode timer it is
            // dropped if RemoveAllModeList runs first, and the triggers then never start.
            TimerSystem.Inst.AddModeTimer((int)(_startDelay * 1000), () => StartTriggers());
        }
        else
        {
            StartTriggers();
        }
    }

    private void StartTriggers()
    {
        // Stops a second start, and a start after the sub-skill was already finished, for example
        // by SKILLTRIGGER_ON_END during the delay.
        if (_started || _finished)
        {
            return;
        }
        // Only a first sub-skill with Normal limits is cancelled when the caster is controlled;
        // the cancel still goes through Finish, so the SkillPerf runs.
        if (_isFirst && _useLimits == UseLimits.Normal && Ctrl.BuffManager.IsControlled())
        {
            Finish();
            return;
        }
        _started = true;
        // InitPos becomes the caster position at the moment the triggers start, replacing any
        // earlier value.
        InitPos = Ctrl.SelfTrans.position;
        // Listed as running until Finish removes it.
        Ctrl.SkillComponent.RunningList.Add(this);
        for (int i = 0; i < _triggers.Length; i++)
        {
            // Triggers go to the manager in array order.
            SkillTriggerManager.Instance.AddTrigger(_triggers[i]);
        }
    }

    /// <summary>
    /// 所有触发器都结束时，子技能结束
    /// </summary>
    public void OnUpdate()
    {
        // Before the triggers start, or after the sub-skill has finished, polling does nothing.
        if (!_started || _finished)
        {
            return;
        }
        for (int i = 0; i < _triggers.Length; i++)
        {
            // One trigger not yet ended keeps the sub-skill running, lingering ones included;
            // those end themselves once the others have.
            if (_triggers[i].TriggerState != TriggerState.End)
            {
                return;
            }
        }
        Finish();
    }

    private void OnEnd(bool value)
    {
        // Any SKILLTRIGGER_ON_END on this Notify finishes the sub-skill and runs its SkillPerf.
        Finish();
    }

    /// <summary>
    /// 结束未完成的触发器，回收特效，交给 SkillPerf（runPerf 为 false 时只回收特效）
    /// </summary>
    public void Finish(bool runPerf = true)
    {
        if (_finished)
        {
            return;
        }
        // Setting the flag before ending the triggers makes any Finish reached again through those
        // End calls return at once.
        _finished = true;
        Ctrl.SkillComponent.RunningList.Remove(this);
        for (int i = 0; i < _triggers.Length; i++)
        {
            // 结束的触发器由 SkillTriggerManager 在下一次更新时移除
            if (_triggers[i].TriggerState != TriggerState.End)
            {
                _triggers[i].End();
            }
        }
        // Without a SkillPerf, or with runPerf false, only the effect is recycled and no next
        // sub-skill starts; otherwise the SkillPerf decides what happens to the effect.
        if (SkillPerf != null && runPerf)
        {
            SkillPerf.OnFinish();
        }
        else
        {
            RecycleFx();
        }
    }

    public void RecycleFx()
    {
        if (Fx != null)
        {
            GamePool.instance.RecycleGO(Fx.name, Fx.transform);
            // Clearing Fx means a second call cannot recycle the same object again.
            Fx = null;
        }
    }

    /// <summary>
    /// 同一目标 interval 秒内只命中一次：可以命中时记下时间并返回 true
    /// </summary>
    public bool CheckHistory(Collider collider, float interval)
    {
        // Characters are keyed by owner id and other colliders by name, so two non-character
        // colliders with the same name share one cooldown.
        CharacterBaseCtrl target = collider.GetComponent<CharacterBaseCtrl>();
        string id = target != null ? target.OwnerID : collider.name;
        float next;
        // Example: interval 0.5 and a hit at time 10 store 10.5; a hit at 10.3 returns false, and
        // one at 10.5 returns true and stores 11.
        if (HitHistory.TryGetValue(id, out next) && Time.time < next)
        {
            return false;
        }
        HitHistory[id] = Time.time + interval;
        return true;
    }
}

/// <summary>
/// 运行到子技能的其它触发器都结束为止的触发器（不拖住子技能结束）
/// </summary>
public interface ILingerTrigger
{
    /// <summary>
    /// 为 true 时不拖住其它同类触发器的结束
    /// </summary>
    bool Lingering { get; }
}

/// <summary>
/// 环绕类子技能：特效以 AroundVelocity 绕角色转
/// </summary>
public class SubSkillAround : SubSkillBase
{
    public float AroundVelocity;

    public void SetSpeed(float speed)
    {
        AroundVelocity = speed;
    }
}

/// <summary>
/// 环绕的子弹
/// </summary>
public class SubSkillAround_Bullet : SubSkillAround
{
}

/// <summary>
/// 子技能结束后的表现：回收特效
/// </summary>
public class SkillPerfBase
{
    protected SubSkillBase _subSkill;
    /// <summary>
    /// Starts empty, so a performer with no SetNextSkill call only deals with the effect.
    /// </summary>
    protected SubSkillBase[] _nextSkills = new SubSkillBase[0];

    public SkillPerfBase(SubSkillBase subSkill)
    {
        _subSkill = subSkill;
    }

    public void SetNextSkill(params SubSkillBase[] nextSkills)
    {
        _nextSkills = nextSkills;
    }

    public virtual void OnFinish()
    {
        // The base recycles the effect at once; a subclass that keeps it must take it off the
        // sub-skill without calling this, as SkillPerfBase_DelayByFx does.
        _subSkill.RecycleFx();
    }

    protected void StartNext(SubSkillBase next, bool waitFor = true)
    {
        if (next.SkillTarget == null)
        {
            // A next sub-skill without its own target shares this one's target object.
            next.SetSkillTarget(_subSkill.SkillTarget);
        }
        if (_subSkill.SkillMain != null)
        {
            // The SkillMain starts the next sub-skill and receives waitFor; without one, the next
            // sub-skill starts on its own with no SkillMain.
            _subSkill.SkillMain.StartSubSkill(next, waitFor);
        }
        else
        {
            next.Start(null);
        }
    }
}

/// <summary>
/// 结束后开始 SetNextSkill 给的子技能
/// </summary>
public class SkillPerf_NextSkill : SkillPerfBase
{
    public SkillPerf_NextSkill(SubSkillBase subSkill) : base(subSkill)
    {
    }

    public override void OnFinish()
    {
        // The effect is recycled before the next sub-skills start, and all of them start in this
        // same call.
        base.OnFinish();
        for (int i = 0; i < _nextSkills.Length; i++)
        {
            StartNext(_nextSkills[i]);
        }
    }
}

/// <summary>
/// 接下来的子技能从本子技能特效的位置开始
/// </summary>
public class SkillPerf_NextSkillInheritPos : SkillPerf_NextSkill
{
    public SkillPerf_NextSkillInheritPos(SubSkillBase subSkill) : base(subSkill)
    {
    }

    public override void OnFinish()
    {
        // Falls back to InitPos when there is no effect; this runs before base.OnFinish, which
        // recycles and clears Fx.
        Vector3 pos = _subSkill.Fx != null ? _subSkill.Fx.transform.position : _subSkill.InitPos;
        for (int i = 0; i < _nextSkills.Length; i++)
        {
            if (_nextSkills[i].SkillTarget != null)
            {
                // Only existing targets get the new start position; a null target is later filled
                // by StartNext with the shared target, whose start position is left unchanged.
                _nextSkills[i].SkillTarget.StartPos = pos;
            }
            _nextSkills[i].InitPos = pos;
        }
        base.OnFinish();
    }
}

/// <summary>
/// 命中过目标才开始接下来的子技能
/// </summary>
public class SkillPerf_NextSkillKillReady : SkillPerfBase
{
    public SkillPerf_NextSkillKillReady(SubSkillBase subSkill) : base(subSkill)
    {
    }

    public override void OnFinish()
    {
        base.OnFinish();
        // With no recorded hit no follow-up starts, though the effect is still recycled.
        if (_subSkill.LastHitPlayer == null)
        {
            return;
        }
        for (int i = 0; i < _nextSkills.Length; i++)
        {
            // Each next sub-skill gets a fresh target at the last hit character's current position
            // and owner id, keeping this target's type.
            _nextSkills[i].SetSkillTarget(new SkillTarget(Vector3.zero, _subSkill.LastHitPlayer.SelfTrans.position, _subSkill.LastHitPlayer.OwnerID, _subSkill.SkillTarget.TargetType, false));
            StartNext(_nextSkills[i]);
        }
    }
}

/// <summary>
/// 延迟 delay 秒后对同一目标开始接下来的子技能
/// </summary>
public class SkillPerf_NextSkillSameTarget_Delay : SkillPerfBase
{
    private float _delay;

    public SkillPerf_NextSkillSameTarget_Delay(SubSkillBase subSkill, float delay) : base(subSkill)
    {
        _delay = delay;
    }

    public override void OnFinish()
    {
        base.OnFinish();
        // Capturing the array now means a later SetNextSkill does not change what this timer
        // starts.
        SubSkillBase[] next = _nextSkills;
        // As a mode timer it is cancelled by RemoveAllModeList, and then no follow-up starts.
        TimerSystem.Inst.AddModeTimer((int)(_delay * 1000), () =>
        {
            for (int i = 0; i < next.Length; i++)
            {
                // Overwrites any target the next sub-skill already had with this sub-skill's
                // target.
                next[i].SetSkillTarget(_subSkill.SkillTarget);
                StartNext(next[i]);
            }
        });
    }
}

/// <summary>
/// 特效保留 time 秒后再回收（fxName 为空时保留本子技能的特效，否则在其位置放这个特效）
/// </summary>
public class SkillPerfBase_DelayByFx : SkillPerfBase
{
    private float _time;
    private string _fxName;

    public SkillPerfBase_DelayByFx(SubSkillBase subSkill, float time, string fxName) : base(subSkill)
    {
        _time = time;
        _fxName = fxName;
    }

    public override void OnFinish()
    {
        GameObject fx = _subSkill.Fx;
        // Clearing Fx hands the effect to this performer's timer, so a later RecycleFx on the
        // sub-skill does not touch it.
        _subSkill.Fx = null;
        if (!string.IsNullOrEmpty(_fxName))
        {
            // With a name, the original effect is recycled at once and the new one, moved to where
            // it was, is kept instead; if there was no original effect, the new one stays where
            // the pool put it.
            GameObject stay = GamePool.instance.GetGO(_fxName, true, GamePool.PoolType.Effect);
            if (stay != null && fx != null)
            {
                stay.transform.position = fx.transform.position;
            }
            if (fx != null)
            {
                GamePool.instance.RecycleGO(fx.name, fx.transform);
            }
            fx = stay;
        }
        if (fx != null)
        {
            // Example: time 1.2 recycles the kept effect after 1200 ms, unless the mode timers are
            // cleared first.
            TimerSystem.Inst.AddModeTimer((int)(_time * 1000), () => GamePool.instance.RecycleGO(fx.name, fx.transform));
        }
    }
}

/// <summary>
/// 飞行物落地后：在落点放 FxName 特效，开始接下来的子技能
/// </summary>
public class SkillPerfFly_NextSkill : SkillPerf_NextSkillInheritPos
{
    private string _fxName;

    public SkillPerfFly_NextSkill(SubSkillBase subSkill, string fxName) : base(subSkill)
    {
        _fxName = fxName;
    }

    public override void OnFinish()
    {
        // The landing effect needs a name and a still-existing flying effect, since its position
        // comes from that effect.
        if (!string.IsNullOrEmpty(_fxName) && _subSkill.Fx != null)
        {
            GameObject fx = GamePool.instance.GetGO(_fxName, true, GamePool.PoolType.Effect);
            if (fx != null)
            {
                fx.transform.position = _subSkill.Fx.transform.position;
                // The landing effect lives a fixed one second, apart from the sub-skill's own
                // effect.
                TimerSystem.Inst.AddModeTimer(1000, () => GamePool.instance.RecycleGO(fx.name, fx.transform));
            }
        }
        // Runs after the landing effect is placed, while the flying effect still exists; the base
        // then moves the next targets and recycles it.
        base.OnFinish();
    }
}

/// <summary>
/// 同 SkillPerfFly_NextSkill，特效名可空
/// </summary>
public class SkillPerfSpecial_NextSkill : SkillPerfFly_NextSkill
{
    public SkillPerfSpecial_NextSkill(SubSkillBase subSkill, string fxName) : base(subSkill, fxName)
    {
    }
}

/// <summary>
/// 开始接下来的子技能，技能本身不等它们结束
/// </summary>
public class SkillPerfSpecial_NextSkillEnd : SkillPerfBase
{
    public SkillPerfSpecial_NextSkillEnd(SubSkillBase subSkill) : base(subSkill)
    {
    }

    public override void OnFinish()
    {
        base.OnFinish();
        for (int i = 0; i < _nextSkills.Length; i++)
        {
            // waitFor false is passed on to SkillMain.StartSubSkill for each next sub-skill.
            StartNext(_nextSkills[i], false);
        }
    }
}
