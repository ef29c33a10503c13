/*
 * Base trigger that moves the sub-skill's effect object in a circle around the character. Each
 * Action calls SetVelocity, which reads the radius bonus for the orbit direction and pushes a
 * linear speed to the sub-skill, and then Calculate, which advances the angle and stores the next
 * position and rotations in fields that Action, ResetPosition and subclasses apply to the effect.
 * Subclasses override Calculate and SetBladeAngle and add flying on top of these fields.
 */
using System;
using UnityEngine;


public class SkillTrigger_PlayAround : SkillTrigger.SkillTriggerBase
{
    public float SpeedFloat
    {
        set { _speed = value; }
    }

    public const int OutsideAngle = -20;
    public const int InsideAngle = 90;

    

    protected FlyActionBase _flyParam;
    protected string[] _actionParam;
    protected float _defaultRunningSpeed;
    protected float _speed;
    protected float _radius;
    protected float _startAngle;
    protected Vector3 _startBackPos;
    protected int _forward;
    protected BodyBips _bip;


    public virtual float StartAngle { get => _startAngle; set { _startAngle = value; } }



    protected float _radiusAdd;
    /// <summary>
    /// Speed scales _speed, which subclasses may replace at runtime, while RunningSpeed scales the
    /// constructor speed kept in _defaultRunningSpeed; both add the KnifeSpeed_1 bonus, so a bonus
    /// of 0.5 turns 100 into 150.
    /// </summary>
    protected float Speed => _speed * (1 + _subSkill.Ctrl.TotalAddition.Add.KnifeSpeed_1);
    protected float RunningSpeed => _defaultRunningSpeed * (1 + _subSkill.Ctrl.TotalAddition.Add.KnifeSpeed_1);

    protected Vector3 _calculatePos;
    protected Quaternion _calculateRot;
    protected Quaternion _fxRot;


    protected float _angleOffset;
    protected bool _hide;

    public SkillTrigger_PlayAround(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float speed, float radius, float startAngle, int forward, BodyBips bodyBip , float angleOffset = -20, bool hide = true) : base(index, subSkillBase, condition)
    {
        _hide = hide;
        _speed = speed;
        _radius = radius;
        _startAngle = startAngle;
        _forward = forward;
        _bip = bodyBip;
        _angleOffset = angleOffset;
        _defaultRunningSpeed = _speed;
    }
    public override void Start()
    {
        base.Start();
        SubSkill.Fx.transform.rotation = Quaternion.Euler(0, SubSkill.Fx.transform.eulerAngles.y + _startAngle, 0);
    }
    public override void Action()
    {
        base.Action();

        SetVelocity();
        Calculate();
        _subSkill.Fx.transform.rotation = _fxRot;
        _subSkill.Fx.transform.position = _calculatePos;
    }

    protected virtual void Calculate()
    {
        // _forward is compared with 1 and -1 and sets the turn direction in degrees per second;
        // the offset is Vector3.left for 1 and right otherwise, so radius 2 with a 0.5 bonus puts
        // the effect 3 units from the anchor.
        _startAngle += _forward * RunningSpeed * Time.deltaTime;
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
    /// <summary>
    /// Sets the yaw of the effect's first child: 0 while flying, otherwise OutsideAngle for
    /// direction 1 and InsideAngle for any other direction.
    /// </summary>
    protected virtual void SetBladeAngle(bool fly)
    {
        if (fly)
        {
            Vector3 euler = _subSkill.Fx.transform.GetChild(0).localEulerAngles;
            euler.y = 0;
            _subSkill.Fx.transform.GetChild(0).localEulerAngles = euler;
        }
        else
        {
            if (_forward == 1)
            {
                Vector3 euler = _subSkill.Fx.transform.GetChild(0).localEulerAngles;
                euler.y = OutsideAngle;
                _subSkill.Fx.transform.GetChild(0).localEulerAngles = euler;
            }
            else
            {
                Vector3 euler = _subSkill.Fx.transform.GetChild(0).localEulerAngles;
                euler.y = InsideAngle;
                _subSkill.Fx.transform.GetChild(0).localEulerAngles = euler;
            }
        }
    }

    protected virtual void SetVelocity()
    {
        // The pushed speed is the circumference for radius 5 times (1 + bonus), divided by the
        // seconds per turn, 360 / RunningSpeed: with RunningSpeed 180 and no bonus this is 31.4 /
        // 2 = 15.7. The cast requires the sub-skill to be a SubSkillAround.
        _radiusAdd = _forward == 1 ? _subSkill.Ctrl.TotalAddition.Add.KnifeRadius_1 : _subSkill.Ctrl.TotalAddition.Add.KnifeRadius_2;
        (_subSkill as SubSkillAround).SetSpeed(2 * 3.14f * (5 * (1 + _radiusAdd)) / (360 / RunningSpeed));
    }

    protected void ResetPosition()
    {
        // Calculate also advances the angle by one frame's step before the effect is snapped to
        // the fixed height.
        Calculate();
        if (_subSkill.Fx != null)
        {
            _subSkill.Fx.transform.rotation = _fxRot;
            _calculatePos.y = 2.255085f;
            _subSkill.Fx.transform.position = _calculatePos;
        }
    }


    public override void End()
    {
        base.End();
    }
}
