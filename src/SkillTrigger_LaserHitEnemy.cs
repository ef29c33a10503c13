/*
 * Holds a laser beam from the owner to a chosen target and sends hit calculations at a fixed
 * interval. Start loads the rune data for the main skill and takes the beam and hit effects from
 * the pool. Action searches again every 0.3 s, places and stretches both effects while the target
 * is alive and in range, and broadcasts a hit whenever the interval has passed. The chosen target
 * is held in the skill component's SkillTargetDic and is released on each new search and in End.
 */
using UnityEngine;

public class SkillTrigger_LaserHitEnemy : SkillTrigger.SkillTriggerBase
{
    private GameObject _fx;

    private GameObject _hitFx;

    private float _range;

    private float _interval;

    private CharacterBaseCtrl _target;

    private RuneSkillData _runeSkillDt;

    private float _searchTime;

    private Vector3 _dir;

    private float _nextAtkTime;

    private bool _showFx;

    public SkillTrigger_LaserHitEnemy(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float range, float interval) : base(index, subSkillBase, condition)
    {
        _range = range;
        _interval = interval;
    }

    public override void Start()
    {
        base.Start();
        // SearchTarget reads its search type and target kind from this rune data, so the data must
        // be loaded before the first Action call.
        _runeSkillDt = BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.GetRuneSkillData(_subSkill.MainSkillId);
        _fx = GamePool.instance.GetGO(_runeSkillDt.RuneFxData.Projectile, false, GamePool.PoolType.Effect);
        _hitFx = GamePool.instance.GetGO(_runeSkillDt.RuneFxData.Cast, false, GamePool.PoolType.Effect);
    }

    public override void Action()
    {
        if (GameModeManager.Instance.GameMode.CurModeState != GameModeBase.ModeState.MissionStart) { return; }
        // Once the owner is dead, Action does nothing unless the trigger is already in the End
        // state.
        if (_subSkill.Ctrl.HasDead && _triggerState!=SkillTrigger.TriggerState.End) { return; }
        base.Action();
        if (Time.time > _searchTime)
        {
            SearchTarget();
        }
        if (_target != null && !_target.HasDead)
        {
            float dis = Vector3.Distance(_target.SelfTrans.position, _subSkill.Ctrl.SelfTrans.position);
            if (dis<= _range)
            {
                _showFx = true;
                _dir = (_target.SelfTrans.position - _subSkill.Ctrl.SelfTrans.position).normalized;
                // Both ends are set in by 0.8 along the beam: the beam starts 0.8 past the owner's
                // effect point, and the hit effect sits 0.8 short of the target's.
                _fx.transform.position = _subSkill.Ctrl.TranFx.position + _dir * 0.8f;
                // The z scale is the inset length divided by 6, so a distance of 6.8 gives a scale
                // of 1 and a distance of 3.8 gives 0.5.
                _fx.transform.localScale = new Vector3(1, 1, (dis-0.8f) / 6);
                _fx.transform.rotation = Quaternion.LookRotation(_dir);
                _hitFx.transform.position = _target.TranFx.position - _dir * 0.8f;
                // With an interval of 0.5, a held target is hit every 0.5 s. A newly found target
                // is hit at once, because SearchTarget sets _nextAtkTime to 0.
                if (Time.time>=_nextAtkTime)
                {
                    _nextAtkTime = Time.time + _interval;
                    // The target's collider and position go out as a Stay contact on
                    // E_Trigger_Cal.
                    SubSkill.Notify.broadcast(ConstDefine.E_Trigger_Cal, _target.GetComponent<Collider>(), _target.transform.position, SkillCollider.OnTriggerType.Stay);
                }
            }
            else
            {
                _showFx = false;
            }
        }
        else
        {
            _showFx = false;
        }
        _fx.SetActive(_showFx);
        _hitFx.SetActive(_showFx);
    }

    private void SearchTarget()
    {
        // The old target is released from the shared table before searching, so it can be picked
        // again.
        if (_target != null && _subSkill.Ctrl.SkillComponent.SkillTargetDic.ContainsKey(_target.OwnerID))
        {
            _subSkill.Ctrl.SkillComponent.SkillTargetDic.Remove(_target.OwnerID);
        }
        _searchTime = Time.time + 0.3f;
        CharacterBaseCtrl target = null;
        // There is no default case, so a search type not listed here leaves the target null and
        // clears _target.
        switch (_runeSkillDt.SearchType)
        {
            case RuneSkillData.SearchEnemyType.MinDis:
                target = SkillTools.GetSkillTarget_MinDis(_subSkill.Ctrl, (SkillTargetEnum)_runeSkillDt.RuneFxData.SkillTarget, false, _range, true);
                break;
            case RuneSkillData.SearchEnemyType.MaxDis:
                target = SkillTools.GetSkillTarget_MaxDis(_subSkill.Ctrl, (SkillTargetEnum)_runeSkillDt.RuneFxData.SkillTarget, false, _range, true);
                break;
            case RuneSkillData.SearchEnemyType.MinHp:
                target = SkillTools.GetSkillTarget_MinHp(_subSkill.Ctrl, _subSkill.Ctrl.SelfTrans.position, (SkillTargetEnum)_runeSkillDt.RuneFxData.SkillTarget, false, _range);
                break;
            case RuneSkillData.SearchEnemyType.MaxHp:
                target = SkillTools.GetSkillTarget_MaxHp(_subSkill.Ctrl, _subSkill.Ctrl.SelfTrans.position, (SkillTargetEnum)_runeSkillDt.RuneFxData.SkillTarget, false, _range);
                break;
            case RuneSkillData.SearchEnemyType.Random:
                target = SkillTools.GetSkillTarget_Random(_subSkill.Ctrl, _subSkill.Ctrl.SelfTrans.position, (SkillTargetEnum)_runeSkillDt.RuneFxData.SkillTarget, false, _range, null);
                break;
            case RuneSkillData.SearchEnemyType.MinHpPercent:
                target = SkillTools.GetSkillTarget_MinHpPercent(_subSkill.Ctrl, _subSkill.Ctrl.SelfTrans.position, (SkillTargetEnum)_runeSkillDt.RuneFxData.SkillTarget, false, _range, true);
                break;
        }
        //如果找到的目标和之前的不同，则刷新攻击时间，以便其特效每次都有伤害
        if (target != null && _target != target)
        {
            _nextAtkTime = 0;
        }
        _target = target;
        // The new target is entered with this rune's skill ID only if the table does not already
        // hold it.
        if (_target != null && !_subSkill.Ctrl.SkillComponent.SkillTargetDic.ContainsKey(_target.OwnerID))
        {
            _subSkill.Ctrl.SkillComponent.SkillTargetDic.Add(_target.OwnerID, _runeSkillDt.SkillId);
        }
    }

    public override void End()
    {
        base.End();
        GamePool.instance.RecycleGO(_fx.name, _fx.transform);
        GamePool.instance.RecycleGO(_hitFx.name, _hitFx.transform);
        // Releases the target from the shared table, so other skills can pick it again.
        if (_target != null && _subSkill.Ctrl.SkillComponent.SkillTargetDic.ContainsKey(_target.OwnerID))
        {
            _subSkill.Ctrl.SkillComponent.SkillTargetDic.Remove(_target.OwnerID);
        }
    }
}
