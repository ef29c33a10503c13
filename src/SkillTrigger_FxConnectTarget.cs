/*
 * Start picks a target through SkillTrigger_AimTarget.FindTarget, takes three pooled effects (the
 * line becomes the sub-skill's Fx) and places them at once. Each Action revalidates the target and
 * repositions the effects. On a Time.time schedule it also broadcasts a Stay hit and counts down
 * _hitCount. EndSubSkill ends this trigger and broadcasts SKILLTRIGGER_ON_END with true. End
 * returns only the cast and hit effects to the pool and leaves the line with the sub-skill.
 */
using EventT;
using SkillCollider;
using UnityEngine;

/// <summary>
/// 连线特效：从释放者的挂点拉到目标身上（lineFx 沿 z 拉长到两者的距离），目标身上放 hitFx，
/// 每 interval 秒在子技能的 Notify 上发一次命中（SKILLTRIGGER_ACTION），命中 hitCount 次或目标丢失时结束子技能。
/// 目标死了或超出 range 时，changeTarget 为 true 则换一个最近的目标
/// </summary>
public class SkillTrigger_FxConnectTarget : SkillTrigger.SkillTriggerBase
{
    private float _interval;
    private int _hitCount;
    private string _castFxName;
    private string _lineFxName;
    private string _hitFxName;
    private bool _changeTarget;
    private float _range;
    private BodyBips _bip;
    private CharacterBaseCtrl _target;
    private GameObject _castFx;
    private GameObject _hitFx;
    private float _nextHitTime;

    public SkillTrigger_FxConnectTarget(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, float interval, int hitCount, string castFx, string lineFx, string hitFx, bool changeTarget, float range, BodyBips bip) : base(index, skillBase, condition)
    {
        _interval = interval;
        _hitCount = hitCount;
        _castFxName = castFx;
        _lineFxName = lineFx;
        _hitFxName = hitFx;
        _changeTarget = changeTarget;
        _range = range;
        _bip = bip;
    }

    public override void Start()
    {
        base.Start();
        _target = SkillTrigger_AimTarget.FindTarget(_subSkill.Ctrl, _subSkill.SkillTarget, _range);
        if (_target == null)
        {
            EndSubSkill();
            return;
        }
        _castFx = GamePool.instance.GetGO(_castFxName, true, GamePool.PoolType.Effect);
        _hitFx = GamePool.instance.GetGO(_hitFxName, true, GamePool.PoolType.Effect);
        _subSkill.Fx = GamePool.instance.GetGO(_lineFxName, true, GamePool.PoolType.Effect);
        // Setting the next hit time to now makes the first hit land on the first Action rather
        // than one interval later.
        _nextHitTime = Time.time;
        UpdateFx();
        _subSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_START);
    }

    public override void Action()
    {
        base.Action();
        // Distance is measured on the XZ plane, so height differences do not break the link.
        if (_target == null || _target.HasDead || SkillTools.XZMagnitude(_target.SelfTrans.position, _subSkill.Ctrl.SelfTrans.position) > _range)
        {
            // A replacement is the nearest enemy within _range, whatever the original target type
            // was; with changeTarget false the link ends.
            _target = _changeTarget ? SkillTools.GetSkillTarget_MinDis(_subSkill.Ctrl, SkillTargetEnum.Enemy, false, _range, false) : null;
            if (_target == null)
            {
                EndSubSkill();
                return;
            }
        }
        UpdateFx();
        if (Time.time >= _nextHitTime)
        {
            // Scheduled from the current time rather than from the old due time, so a slow frame
            // delays later hits instead of bunching them.
            _nextHitTime = Time.time + _interval;
            Collider collider = _target.CtrlController != null ? _target.CtrlController : _target.GetComponent<Collider>();
            // LastHitPlayer is set even when no collider is found, and that hit still counts
            // toward _hitCount.
            _subSkill.LastHitPlayer = _target;
            if (collider != null)
            {
                _subSkill.Notify.broadcast(EventID.SKILLTRIGGER_ACTION, collider, _target.SelfTrans.position, OnTriggerType.Stay);
            }
            // hitCount 3 with interval 0.5 ends after hits at 0, 0.5 and 1 seconds; a hitCount of
            // 0 or less ends after the first hit.
            if (--_hitCount <= 0)
            {
                EndSubSkill();
            }
        }
    }

    public override void End()
    {
        base.End();
        if (_castFx != null)
        {
            GamePool.instance.RecycleGO(_castFx.name, _castFx.transform);
            _castFx = null;
        }
        if (_hitFx != null)
        {
            GamePool.instance.RecycleGO(_hitFx.name, _hitFx.transform);
            _hitFx = null;
        }
    }

    private void UpdateFx()
    {
        // Both ends use the same bip, so the link runs between matching attachment points on the
        // caster and the target.
        Vector3 from = SkillTrigger_PlayFx.GetBip(_subSkill.Ctrl, _bip).position;
        Vector3 to = SkillTrigger_PlayFx.GetBip(_target, _bip).position;
        Vector3 dir = to - from;
        if (_castFx != null)
        {
            _castFx.transform.position = from;
        }
        if (_hitFx != null)
        {
            _hitFx.transform.position = to;
        }
        GameObject line = _subSkill.Fx;
        if (line != null)
        {
            line.transform.position = from;
            // LookRotation is skipped for a near-zero vector, so the last rotation is kept when
            // the two points meet.
            if (dir.sqrMagnitude > 0.0001f)
            {
                line.transform.rotation = Quaternion.LookRotation(dir);
            }
            // The z scale equals the distance between the points, so two points 4 units apart give
            // (1, 1, 4).
            line.transform.localScale = new Vector3(1, 1, dir.magnitude);
        }
    }

    private void EndSubSkill()
    {
        End();
        _subSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_END, true);
    }
}
