/*
 * Base for the effect triggers. Start takes a pooled effect and places it at GetBasePos plus the
 * offset turned by GetRotation, then either hands it to the sub-skill as the main effect or keeps
 * it for itself. Action counts _time, grows the scale and calls OnFxUpdate. When _time reaches
 * _lifeTime the trigger ends, and a main effect still owned by the sub-skill ends the sub-skill as
 * well. Subclasses change only the placement hooks and the protected fields, so the lifetime and
 * recycling rules live here.
 */
using EventT;
using UnityEngine;

/// <summary>
/// 播放特效：在释放者的挂点（或子技能的起点）加偏移处建立特效，设为子技能的特效并广播 SKILLTRIGGER_ON_START。
/// 有存在时间时触发器运行到时间到：特效仍是子技能的特效则结束子技能（由它回收），否则自己回收
/// </summary>
public class SkillTrigger_PlayFx : SkillTrigger.SkillTriggerBase
{
    protected string _fxName;
    protected Vector3 _offset;
    /// <summary>
    /// 偏移按释放者的朝向转
    /// </summary>
    protected bool _rotateOffset = true;
    protected bool _bind;
    /// <summary>
    /// Seconds the trigger keeps running; 0 or less ends it within Start.
    /// </summary>
    protected float _lifeTime;
    protected Vector3 _scale = Vector3.one;
    protected float _scaleAdd;
    protected bool _followAtkPos = true;
    protected BodyBips _parent = BodyBips.BodyEffectRoot;
    /// <summary>
    /// 为 false 时只是表现：不设为子技能的特效，也不广播
    /// </summary>
    protected bool _isMainFx = true;
    /// <summary>
    /// The effect this trigger placed; End clears it whether or not it recycled it.
    /// </summary>
    protected GameObject _fx;
    /// <summary>
    /// Seconds since Start, compared against _lifeTime.
    /// </summary>
    protected float _time;

    /// <param name="position">偏移 "x|y|z"，按释放者的朝向</param>
    /// <param name="followRot">绑在挂点上，跟着释放者移动和转向</param>
    /// <param name="scaleAddPercent">特效存在的时间（秒），0 为直到子技能结束（参数名沿用调用处）</param>
    /// <param name="scaleAdd">存在期间每秒增加的缩放</param>
    /// <param name="followAtkPos">true 在释放者的挂点，false 在子技能的起点</param>
    /// <param name="rootPos">挂点的另一种写法，不为 None 时代替 parent</param>
    public SkillTrigger_PlayFx(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string FxName, string position = "0|0|0", bool followRot = false, float scaleAddPercent = 0f, float fxScale = 1f, float scaleAdd = 0f, bool followAtkPos = true, BodyBips parent = BodyBips.BodyEffectRoot, BodyBips rootPos = BodyBips.None)
        : this(index, skillBase, condition)
    {
        _fxName = FxName;
        _offset = ValueParseTool.ToVector(position);
        _bind = followRot;
        _lifeTime = scaleAddPercent;
        _scale = Vector3.one * fxScale;
        _scaleAdd = scaleAdd;
        _followAtkPos = followAtkPos;
        _parent = rootPos != BodyBips.None ? rootPos : parent;
    }

    /// <summary>
    /// envelope 为缩放，BodyEffectRoot 为挂点
    /// </summary>
    public SkillTrigger_PlayFx(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string FxName, string position, bool followRot, float scaleAddPercent, float envelope, BodyBips BodyEffectRoot)
        : this(index, skillBase, condition, FxName, position, followRot, scaleAddPercent, envelope, 0f, true, BodyEffectRoot)
    {
    }

    /// <summary>
    /// isBindTarget：绑在释放者的挂点上
    /// </summary>
    public SkillTrigger_PlayFx(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string FxName, string position, bool isBindTarget)
        : this(index, skillBase, condition, FxName, position, isBindTarget, 0f)
    {
    }

    /// <summary>
    /// Leaves every field at its default for subclasses that fill the protected fields themselves.
    /// </summary>
    protected SkillTrigger_PlayFx(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition) : base(index, skillBase, condition)
    {
    }

    public override void Start()
    {
        base.Start();
        _time = 0;
        _fx = GamePool.instance.GetGO(_fxName, true, GamePool.PoolType.Effect);
        if (_fx == null)
        {
            // 没有特效时也告诉等它的触发器开始了；子技能的特效仍按存在时间结束子技能
            if (_isMainFx)
            {
                _subSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_START);
            }
            if (!_isMainFx || _lifeTime <= 0)
            {
                End();
            }
            return;
        }
        Quaternion rot = GetRotation();
        // The offset turns with the effect: offset (0,0,2) with the caster facing +x lands 2 units
        // along +x, while with _rotateOffset false it stays in world axes.
        _fx.transform.position = GetBasePos() + (_rotateOffset ? rot * _offset : _offset);
        _fx.transform.rotation = rot;
        _fx.transform.localScale = _scale;
        if (_bind)
        {
            // Passing true keeps the world pose just set, so the effect then follows the parent
            // from that spot.
            _fx.transform.SetParent(GetBindParent(), true);
        }
        if (!_isMainFx && _lifeTime <= 0)
        {
            // 表现用的特效没有给时间时用它自己的时间，没有则 2 秒
            FxDuration duration = _fx.GetComponent<FxDuration>();
            _lifeTime = duration != null && duration.DestroyTime > 0 ? duration.DestroyTime : 2f;
        }
        if (_isMainFx)
        {
            // Handing _fx to _subSkill.Fx makes the sub-skill responsible for it; End then skips
            // recycling because the two match.
            _subSkill.Fx = _fx;
            _subSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_START);
            // 子技能的特效放出时按技能的设置震屏（只震本机主角的屏幕）
            if (_subSkill.Ctrl == PlayerCtrl.LocalPlayerInstance)
            {
                GameCamera.instance.AtkShake(_subSkill.MainSkillId, GameCamera.SkillShakeType.Fire);
            }
        }
        // A main effect with no lifetime ends this trigger right away but stays with the
        // sub-skill; a presentation effect has a positive lifetime by this point.
        if (_lifeTime <= 0)
        {
            End();
        }
    }

    public override void Action()
    {
        base.Action();
        _time += Time.deltaTime;
        if (_fx != null)
        {
            if (_scaleAdd != 0)
            {
                // Growth is linear: 0.5 per second for 2 seconds takes scale 1 to 2.
                _fx.transform.localScale += Vector3.one * (_scaleAdd * Time.deltaTime);
            }
            OnFxUpdate();
        }
        if (_time >= _lifeTime)
        {
            // Decided before End, which clears _fx; a main effect that the sub-skill has since
            // replaced with another Fx does not end the sub-skill.
            bool endSubSkill = _isMainFx && (_fx == null || _subSkill.Fx == _fx);
            End();
            if (endSubSkill && !_subSkill.IsFinished)
            {
                _subSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_END, true);
            }
        }
    }

    public override void End()
    {
        base.End();
        // 不是（或不再是）子技能的特效时由这里回收；提前结束时等剩下的时间
        if (_fx != null && _lifeTime > 0 && _subSkill.Fx != _fx)
        {
            GameObject fx = _fx;
            // Remaining lifetime in milliseconds, truncated: _lifeTime 3 and _time 1.25 give 1750,
            // so an early End still leaves the effect visible for its planned span.
            int remain = (int)((_lifeTime - _time) * 1000);
            if (remain > 0)
            {
                // The local copy is captured because _fx is cleared below, before the timer fires.
                TimerSystem.Inst.AddModeTimer(remain, () => GamePool.instance.RecycleGO(fx.name, fx.transform));
            }
            else
            {
                GamePool.instance.RecycleGO(fx.name, fx.transform);
            }
        }
        // Cleared in every case, so a second End cannot recycle the same effect again.
        _fx = null;
    }

    /// <summary>
    /// 特效的位置（偏移之前）
    /// </summary>
    protected virtual Vector3 GetBasePos()
    {
        RuneSkillData dt;
        // Area-targeting skills override both _followAtkPos and _parent; because TryGetValue is
        // used, a missing rune entry simply falls through.
        if (SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.TryGetValue(_subSkill.MainSkillId, out dt) && dt.Pointer.Type == PointerType.TargetArea && _subSkill.SkillTarget != null)
        {
            // 指向一片区域的技能：特效在目标点
            return _subSkill.SkillTarget.TargerPos;
        }
        if (_followAtkPos)
        {
            return GetBip(_subSkill.Ctrl, _parent).position;
        }
        SkillTarget target = _subSkill.SkillTarget;
        // A zero StartPos counts as unset and falls back to InitPos.
        return target != null && target.StartPos != Vector3.zero ? target.StartPos : _subSkill.InitPos;
    }

    /// <summary>
    /// 绑定时的父节点
    /// </summary>
    protected virtual Transform GetBindParent()
    {
        return GetBip(_subSkill.Ctrl, _parent);
    }

    protected virtual Quaternion GetRotation()
    {
        return _subSkill.Ctrl.SelfTrans.rotation;
    }

    /// <summary>
    /// 特效存在期间每帧调用
    /// </summary>
    protected virtual void OnFxUpdate()
    {
    }

    /// <summary>
    /// 技能目标的位置：按 id 找到的角色，否则 TargerPos，否则最近的敌人，否则释放者
    /// </summary>
    protected Vector3 GetTargetPos(bool byId)
    {
        SkillTarget target = _subSkill.SkillTarget;
        CharacterBaseCtrl ctrl = GetTargetCtrl();
        // When TargerPos is unset, a live target character is used even with byId false; target is
        // never null here, because GetTargetCtrl returns a character only when a SkillTarget
        // exists.
        if (ctrl != null && (byId || target.TargerPos == Vector3.zero))
        {
            return ctrl.SelfTrans.position;
        }
        if (target != null && target.TargerPos != Vector3.zero)
        {
            return target.TargerPos;
        }
        // The last resort is the nearest enemy within 999, then the caster itself, so a position
        // is always returned.
        ctrl = SkillTools.GetSkillTarget_MinDis(_subSkill.Ctrl, SkillTargetEnum.Enemy, false, 999f, false);
        return ctrl != null ? ctrl.SelfTrans.position : _subSkill.Ctrl.SelfTrans.position;
    }

    /// <summary>
    /// 按 SkillTarget.TargetId 找到的活着的角色
    /// </summary>
    protected CharacterBaseCtrl GetTargetCtrl()
    {
        SkillTarget target = _subSkill.SkillTarget;
        CharacterBaseCtrl ctrl = target != null ? RoomDataManager.instance.GetPlayerCtrl(target.TargetId) : null;
        return ctrl != null && !ctrl.HasDead ? ctrl : null;
    }

    /// <summary>
    /// 角色身上的挂点
    /// </summary>
    public static Transform GetBip(CharacterBaseCtrl ctrl, BodyBips bip)
    {
        switch (bip)
        {
            case BodyBips.Body:
            case BodyBips.BodyEffectRoot:
                // Body and BodyEffectRoot share TranFx; None and any unlisted bip use SelfTrans.
                return ctrl.TranFx;
            case BodyBips.BodySurroundRoot:
                return ctrl.TranSurroundFxStay;
            case BodyBips.Hand:
                return ctrl.modelEntity != null ? ctrl.modelEntity.Hand : ctrl.SelfTrans;
            default:
                return ctrl.SelfTrans;
        }
    }
}
