/*
 * Orbiting fist that punches at the player's current target. While flying it sits on a slowed
 * orbit slot and, when fired, pushes the fist root out along its local Y, stretches the link and
 * moves the box collider forward, then retracts after hitting a character or passing the maximum
 * distance. The constructor subscribes to fly, reset, hit and fire events and End unsubscribes
 * them; Start must run first because it caches the collider, fist parts and rune data that Action
 * and NormalFly use. Recall lerps the fist back to its slot over _flyBackTime.
 */
using System;
using System.Linq;
using UnityEngine;


public class SkillTrigger_PlayAround_Fist : SkillTrigger_PlayAround
{


    protected bool _activeFly;
    protected bool _hasFlyBack;
    protected float _curTime;
    protected float _flyBackTime = 0.15f;
    protected BoxCollider _collider;
    protected GameObject Fist;
    protected GameObject Link;
    protected float _resetColCenterZ = 0.75f;
    protected float _resetFistPosY = 1f;

    protected float _playTime;
    protected float _acceleration = 140;
    protected bool _fire;
    protected float _fireSpeed;
    protected float _resetTime;
    protected float _maxDis = 10;
    protected CharacterBaseCtrl _target;
    protected RuneSkillData _runeSkillDt;


    public SkillTrigger_PlayAround_Fist(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float speed, float radius, float startAngle, int forward , BodyBips bodyBip ,
        float angleOffset = -20, bool hide = true) : base(index, subSkillBase, condition, speed, radius, startAngle, forward, bodyBip, angleOffset, hide)
    {
        _subSkill.Notify.add<bool>((ushort)SubSkill.SubSkillEvent.FxFly, Fly);
        _subSkill.Notify.add((ushort)SubSkill.SubSkillEvent.FxResetPos, ResetPosition);
        _subSkill.Notify.add<Collider, Vector3,SkillCollider.OnTriggerType>((ushort)SubSkill.SubSkillEvent.FxHitTarget, ReceiveHit);
        _subSkill.Notify.add((ushort)SubSkill.SubSkillEvent.Fire, Fire);

    }
    public override void Start()
    {
        base.Start();
        if (_hide)
        {
            _subSkill.Fx.SetActive(false);
        }
        SkillCollider_Fist fist = _subSkill.Fx.GetComponent<SkillCollider_Fist>();
        _collider = _subSkill.Fx.GetComponent<BoxCollider>();
        Fist = fist.Root;
        Link = fist.Link;
        _runeSkillDt = BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.GetRuneSkillData(_subSkill.MainSkillId);
    }

    void Fire()
    {
        // The target is read again from the PlayerCtrl on every fire; with none, the fist does not
        // extend and faces along its orbit rotation.
        _target = null;

        
        if((_subSkill.Ctrl as PlayerCtrl).Target != null)
        {
            _target = (_subSkill.Ctrl as PlayerCtrl).Target;
        }

        
        if (_target != null)
        {
            (_subSkill as SubSkillAround_Bullet).FlyIdle = false;
            SetBladeAngle(true);
            _fire = true;
            _playTime = 0;
            _subSkill.Fx.transform.LookAt(new Vector3(_target.SelfTrans.position.x, _subSkill.Fx.transform.position.y, _target.SelfTrans.position.z));
        }
        else
        {
            SetBladeAngle(false);
            _subSkill.Fx.transform.rotation = _calculateRot;
        }
    }

    protected virtual void ReceiveHit(Collider collider, Vector3 hitPoint,SkillCollider.OnTriggerType type)
    {
        // A hit on anything with a CharacterBaseCtrl stops the extension, so the next NormalFly
        // takes the retract branch.
        _target = collider.GetComponent<CharacterBaseCtrl>();
        if (_target != null)
        {
            _fire = false;
            _playTime = 0;
        }
    }

    /// <summary>
    /// The extension is not accumulated: each frame the fist sits at the rest offset plus
    /// _fireSpeed times frame time, and _fireSpeed grows with _playTime. With _speed 10, no bonus,
    /// a roll of 140 and _playTime 0.5, _fireSpeed is 1 * (1 + 70) = 71, so at 0.02 s per frame the
    /// fist is at 1 + 1.42 = 2.42; going past _maxDis 10 stops firing.
    /// </summary>
    protected void NormalFly()
    {
        _playTime += Time.deltaTime;
        _subSkill.Fx.transform.position = _calculatePos;
        if (_fire)
        {
            _acceleration = 140 * (1 + _subSkill.Ctrl.TotalAddition.Add.KnifeSpeed_1);
            _fireSpeed = _speed * 0.1f * (1f + UnityEngine.Random.Range(_acceleration * 0.5f, _acceleration * 1.5f) * _playTime);
            if (_resetFistPosY + _fireSpeed * Time.deltaTime <= _maxDis)
            {
                Fist.transform.localPosition = new Vector3(0, _resetFistPosY + _fireSpeed * Time.deltaTime, 0);
                Link.transform.localScale = new Vector3(1, 1 + _fireSpeed * Time.deltaTime, 1);
                _collider.center = new Vector3(0, 0, _resetColCenterZ + _fireSpeed * Time.deltaTime);
                if (_target != null)
                {
                    _subSkill.Fx.transform.LookAt(new Vector3(_target.SelfTrans.position.x, _subSkill.Fx.transform.position.y, _target.SelfTrans.position.z));
                }

            }
            else
            {
                _playTime = 0;
                _fire = false;
            }
        }
        else
        {
            // Retraction lowers _fireSpeed by 2000 per second, floored at 0, so 71 reaches 0
            // within two 0.02 s frames, and at 0 the sub-skill is marked idle again.
            _fireSpeed = Mathf.Max(0, _fireSpeed - Time.deltaTime * _maxDis * 200);
            Fist.transform.localPosition = new Vector3(0, _resetFistPosY + _fireSpeed * Time.deltaTime, 0);
            Link.transform.localScale = new Vector3(1, 1 + _fireSpeed * Time.deltaTime, 1);
            _collider.center = new Vector3(0, 0, _resetColCenterZ + _fireSpeed * Time.deltaTime);
            if (_fireSpeed <= 0)
            {
                (_subSkill as SubSkillAround_Bullet).FlyIdle = true;
            }
        }

    }

    protected override void Calculate()
    {
        // While flying, the orbit slot turns at a tenth of the normal rate.
        _startAngle += _forward * (_activeFly ? 0.1f : 1) * RunningSpeed * Time.deltaTime;
        _fxRot = Quaternion.Euler(0, _startAngle + _angleOffset * _forward, 0);
        _calculateRot = Quaternion.Euler(0, _startAngle, 0);


        if (_bip == BodyBips.Body)
        {
            _calculatePos = _subSkill.Ctrl.modelEntity.Transform_FXParent.transform.position + _calculateRot * (_forward == 1 ? Vector3.left : Vector3.right) * _radius * (1 + _radiusAdd);
        }
        else if (_bip == BodyBips.Hand)
        {
            _calculatePos = _subSkill.Ctrl.modelEntity.Hand.position + Vector3.up * 0.5f + _calculateRot * (_forward == 1 ? Vector3.left : Vector3.right) * _radius * (1 + _radiusAdd);
        }
    }

    public override void Action()
    {
        // Skips everything outside MissionStart or while the SubSkillAround is paused.
        if (GameModeManager.Instance.GameMode.CurModeState != GameModeBase.ModeState.MissionStart || (_subSkill as SubSkillAround).Pause)
        {
            return;
        }



        SetVelocity();
        Calculate();

        if (!_hasFlyBack && _activeFly)
        {
            NormalFly();
        }
        else if(_hasFlyBack)
        {
           

            _curTime += Time.deltaTime;
            // For the first 20% of the return (0.03 s with _flyBackTime 0.15) the fist, link and
            // collider snap back to rest and the effect faces the character; after that it blends
            // toward the orbit rotation.
            if (_curTime / _flyBackTime <= 0.2f)
            {
                Fist.transform.localPosition = new Vector3(0, _resetFistPosY, 0);
                Vector3 back = new Vector3(0, _resetFistPosY + _speed * (1 + _acceleration * _playTime) * Time.deltaTime, 0);

                Link.transform.localScale = new Vector3(1, 1, 1);

                _collider.center = new Vector3(0, 0, _resetColCenterZ);

                _subSkill.Fx.transform.rotation = Quaternion.LookRotation(_subSkill.Ctrl.modelEntity.Transform_FXParent.transform.position - _subSkill.Fx.transform.position);
            }
            else
            {
                SetBladeAngle(false);
                if (_forward == -1)
                {
                    _subSkill.Fx.transform.rotation = _fxRot;
                }
                else
                {
                    _subSkill.Fx.transform.rotation = Quaternion.Lerp(_subSkill.Fx.transform.rotation, _fxRot, _curTime / _flyBackTime);
                }
            }

            _subSkill.Fx.transform.position = Vector3.Lerp(_startBackPos, _calculatePos, _curTime / (_flyBackTime));
            // Once _flyBackTime has passed, the fist is back on plain orbit.
            if(_curTime >= _flyBackTime)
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
    /// Time of the last accepted launch; since it starts at 0, the first launch needs Time.time to
    /// have reached the cooldown.
    /// </summary>
    float _startPlayTime;
    public void Fly(bool activeFly)
    {
        SetBladeAngle(true);
        if (activeFly)
        {
            // Cooldown shrinks with KnifeSpeed_1 and is clamped to [0.1, 0.5]: a bonus of 1 gives
            // 0.2 s, and 2 gives -0.1, which is raised to 0.1. A launch inside the cooldown
            // returns before _activeFly changes, so only the blade angle has been set.
            float cdtime = 0.5f + -0.3f * _subSkill.Ctrl.TotalAddition.Add.KnifeSpeed_1;
            cdtime = Mathf.Clamp(cdtime, 0.1f, 0.5f);
            if (Time.time - _startPlayTime < cdtime)
            {
                return;
            }
            else
            {
                _startPlayTime = Time.time;

                _playTime = 0;
                // Faces outward from the character on the XZ plane; Fire may then turn the fist
                // toward a target instead.
                Vector3 direction = (_subSkill.Fx.transform.position - (_subSkill.Ctrl.modelEntity.Transform_FXParent.transform.position));
                direction.y = 0;
                _subSkill.Fx.transform.rotation = Quaternion.LookRotation(direction.normalized);
                _hasFlyBack = false;
                Fire();
            }
        }
        else
        {
            // Recall applies only to an active flight: it starts the return from the current
            // position and reloads _speed from the rune data, replacing any value set through
            // SpeedFloat.
            if (_activeFly)
            {
                _hasFlyBack = true;
                _startBackPos = _subSkill.Fx.transform.position;
                _speed = BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.GetRuneSkillData(_subSkill.MainSkillId).Speed;
            }
        }
        _activeFly = activeFly;
        _curTime = 0;
    }

    
    
    public override void End()
    {
        base.End();
        _subSkill.Notify.release<bool>((ushort)SubSkill.SubSkillEvent.FxFly, Fly);
        _subSkill.Notify.release((ushort)SubSkill.SubSkillEvent.FxResetPos, ResetPosition);
        _subSkill.Notify.release<Collider, Vector3,SkillCollider.OnTriggerType>((ushort)SubSkill.SubSkillEvent.FxHitTarget, ReceiveHit);
        _subSkill.Notify.release((ushort)SubSkill.SubSkillEvent.Fire, Fire);
    }
}
