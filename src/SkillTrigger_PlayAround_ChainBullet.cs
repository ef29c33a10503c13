/*
 * Orbiting weapon that, once sent flying, chains between targets: it homes on one, and when that
 * one is struck it is recorded as the last hit and another is searched. Targets being chased are
 * entered in the caster's SkillTargetDic under the main skill id and removed when hit, and the
 * whole map is cleared on recall. When no target is found, or the target dies or the caster is
 * reached, the weapon lerps back to its orbit slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class SkillTrigger_PlayAround_ChainBullet : SkillTrigger_PlayAround_Fly
{
    

    private bool _backToSelf;
    private CharacterBaseCtrl _target;
    private Vector3 _dir;

    public SkillTrigger_PlayAround_ChainBullet(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float speed, float radius, float startAngle, int forward, BodyBips bodyBip ,
        float angleOffset = -20, bool hide = true) : base(index, subSkillBase, condition, speed, radius, startAngle, forward, bodyBip, angleOffset, hide)
    {
        _subSkill.Notify.add<Collider, Vector3,SkillCollider.OnTriggerType>((ushort)SubSkill.SubSkillEvent.FxHitTarget, WhenHit);
    }
    public override void Start()
    {
        base.Start();
    }
    protected void WhenHit(Collider collider, Vector3 hitPoint,SkillCollider.OnTriggerType type)
    {
        // target is null when the collider has no CharacterBaseCtrl; any hit while a target is set
        // records that target as LastHitPlayer, but only a hit on the target itself moves the
        // chain on.
        CharacterBaseCtrl target = collider.GetComponent<CharacterBaseCtrl>();
        if (_target != null)
        {
            _subSkill.LastHitPlayer = _target;
        }

        if (_target != null && target == _target)
        {
            SearchTarget(true);

            if (_subSkill.Ctrl.SkillComponent.SkillTargetDic.ContainsKey(target.OwnerID))
            {
                _subSkill.Ctrl.SkillComponent.SkillTargetDic.Remove(target.OwnerID);
            }
        }

    }


    public override void Action()
    {
        // SetVelocity and Calculate run every frame, so the orbit slot keeps turning while the
        // weapon is away.
        if (GameModeManager.Instance.GameMode.CurModeState != GameModeBase.ModeState.MissionStart)
        {
            return;
        }



        SetVelocity();
        Calculate();


        if (!_hasFlyBack && _activeFly)
        {
            NormalFly();
            return;
        }

        if (_hasFlyBack)
        {
            FlyAround();
            if (_curTime >= _flyBackTime)
            {
                _hasFlyBack = false;
                _curTime = 0;
            }
        }
        else
        {

            SetBladeAngle(false);
            _subSkill.Fx.transform.rotation = _fxRot;
            _subSkill.Fx.transform.position = _calculatePos;
        }
    }

    /// <summary>
    /// A first random pick equal to the last hit is discarded. If candidates remain, a second pick
    /// excludes the last hit and falls back to the caster, which sends the weapon home. With no
    /// target at all, the return lerp restarts from the current position.
    /// </summary>
    protected void SearchTarget(bool firstTime)
    {
        CharacterBaseCtrl target = SkillTools.GetSkillTarget_Random(_subSkill.Ctrl, _subSkill.Fx.transform.position, _subSkill.SkillTarget.TargetType, false, 999, null);
        
        if(target != _subSkill.LastHitPlayer)
        {
            _target = target;
        }
        else
        {
            _target = null;
        }
        if (_target != null)
        {
            if (!_subSkill.Ctrl.SkillComponent.SkillTargetDic.ContainsKey(_target.OwnerID))
            {
                _subSkill.Ctrl.SkillComponent.SkillTargetDic.Add(_target.OwnerID, _subSkill.MainSkillId);
            }
        }
        else
        {
            if (SkillTools.GetSkillTargets(_subSkill.Ctrl, _subSkill.Fx.transform.position, _subSkill.SkillTarget.TargetType, 999,true).Length != 0)
            {
                _target = SkillTools.GetSkillTarget_Random(_subSkill.Ctrl, _subSkill.Fx.transform.position, _subSkill.SkillTarget.TargetType, true, 999,new CharacterBaseCtrl[] { _subSkill.LastHitPlayer });
                if(_target == null)
                {
                    _target = _subSkill.Ctrl;
                }
            }
            else
            {
                _target = null;
            }
        }

        if (_target == null)
        {
            _curTime = 0;
            _startBackPos = _subSkill.Fx.transform.position;
        }
    }

    protected override void NormalFly()
    {

        if (_target != null)
        {
            SetBladeAngle(true);
            _subSkill.Fx.transform.LookAt(new Vector3(_target.SelfTrans.position.x, _subSkill.Fx.transform.position.y, _target.SelfTrans.position.z));
            if (!_target.HasDead )
            {

                _dir = _target.SelfTrans.position - _subSkill.Fx.transform.position;
                _dir.y = 0;
                // Moves on the XZ plane at a tenth of Speed per second; coming within a squared
                // distance of 2 (about 1.41 units) of the caster ends the chain, clears the last
                // hit and starts the return from here.
                _subSkill.Fx.transform.position += _dir.normalized * Speed * 0.1f * Time.deltaTime;
                if (_target == _subSkill.Ctrl &&Vector3.SqrMagnitude(_dir) < 2)
                {
                    _target = null;
                    _subSkill.LastHitPlayer = null;
                    _curTime = 0;
                    _startBackPos = _subSkill.Fx.transform.position;
                }
            }
            else
            {
                _target = null;
                _curTime = 0;
                _startBackPos = _subSkill.Fx.transform.position;
            }
        }
        // Covers both a cleared target and one never found; if a new search also fails, the weapon
        // drifts back toward its orbit slot.
        if(_target == null)
        {
            SearchTarget(true);
            if (_target == null)
            {
                FlyAround();
            }
        }
    }


    /// <summary>
    /// true starts a flight from the current position; false ends a flight only if one was active,
    /// clearing the target map and last hit, starting the return and reloading _speed from the rune
    /// data.
    /// </summary>
    public override void Fly(bool activeFly)
    {
        if (activeFly)
        {
            _hasFlyBack = false;
            _startBackPos = _subSkill.Fx.transform.position;
            _curTime = 0;
        }
        else
        {
            if (_activeFly)
            {
                _subSkill.Ctrl.SkillComponent.SkillTargetDic.Clear();
                _subSkill.LastHitPlayer = null;
                _hasFlyBack = true;
                _startBackPos = _subSkill.Fx.transform.position;
                _speed = BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.GetRuneSkillData(_subSkill.MainSkillId).Speed;
            }
        }
        _activeFly = activeFly;
        _curTime = 0;
    }

    protected void FlyAround()
    {
        // Both lerps clamp _curTime / _flyBackTime to 1, so once the return time is reached the
        // weapon sits on its slot; for direction -1 the rotation snaps instead of blending.
        _curTime += Time.deltaTime;
        SetBladeAngle(false);
        if (_forward == -1)
        {
            _subSkill.Fx.transform.rotation = _fxRot;
        }
        else
        {
            _subSkill.Fx.transform.rotation = Quaternion.Lerp(_subSkill.Fx.transform.rotation, _fxRot, _curTime / _flyBackTime);
        }
        _subSkill.Fx.transform.position = Vector3.Lerp(_startBackPos, _calculatePos, _curTime / (_flyBackTime));
    }

    public override void End()
    {
        base.End();
        // Releases the handlers so an ended trigger no longer reacts to hit, fly or reset events.
        _subSkill.Notify.release<Collider, Vector3, SkillCollider.OnTriggerType>((ushort)SubSkill.SubSkillEvent.FxHitTarget, WhenHit);
        _subSkill.Notify.release((ushort)SubSkill.SubSkillEvent.FxFly, Fly);
        _subSkill.Notify.release((ushort)SubSkill.SubSkillEvent.FxResetPos, ResetPosition);

    }

    public enum BulletState
    {
        Sleep = 0,
        SearchTarget,
        FlyToTarget
    }
}
