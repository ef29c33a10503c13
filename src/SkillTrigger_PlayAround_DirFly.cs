/*
 * Orbiting weapon that, while flying, chases the ground point under the joystick thumb instead of
 * circling the character, and after recall circles around the last point it reached. The point
 * comes from a ray on layer 18 cast about 30 times a second and is shifted by a random offset
 * chosen per instance, so several weapons spread out. FxFly events toggle flying.
 */
using System;
using UnityEngine;


public class SkillTrigger_PlayAround_DirFly : SkillTrigger_PlayAround
{
 

    bool _activeFly;
    bool _hasFlyBack;
    float _curTime;
    float _flyBackTime = 1f;
    float lerpValue;
    float _lerpSpeed = 5f;
    float _offset;

    Vector3 _point;
    
    Vector3 _clickPoint;

    public SkillTrigger_PlayAround_DirFly(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float speed, float radius, float startAngle, int forward , BodyBips bodyBip ,
        float angleOffset = -20, bool hide = true) : base(index, subSkillBase, condition, speed, radius, startAngle, forward, bodyBip, angleOffset, hide)
    {
        _subSkill.Notify.add<bool>((ushort)SubSkillBase.SubSkillEvent.FxFly, Fly);
        // Chosen once per instance in [-3, 3] and added along both the effect's right and forward
        // axes.
        _offset = RandomTool.Range(-3f, 3f);
    }
    public override void Start()
    {
        base.Start();
        if (_hide)
        {
            _subSkill.Fx.SetActive(false);
        }
    }
    protected override void Calculate()
    {
        // Unlike the base, this uses Speed and centres the circle on _clickPoint, the last ray
        // hit, at the effect parent's height.
        _startAngle += _forward * Speed * Time.deltaTime;
        _fxRot = Quaternion.Euler(0, _startAngle + _angleOffset * _forward, 0);
        _calculateRot = Quaternion.Euler(0, _startAngle, 0);
        _calculatePos = _clickPoint +  _calculateRot * (_forward == 1 ? Vector3.left : Vector3.right) * _radius * (1 + _radiusAdd);
        _calculatePos.y = _subSkill.Ctrl.modelEntity.Transform_FXParent.transform.position.y;
    }
    public override void Action()
    {
        if (GameModeManager.Instance.GameMode.CurModeState != GameModeBase.ModeState.MissionStart)
        {
            return;
        }

        SetVelocity();
        _curTime += Time.deltaTime;
        if (!_hasFlyBack && _activeFly)
        {
            // Both default to the current pose, so a frame with no ray hit leaves the effect where
            // it is.
            _point = _subSkill.Fx.transform.position;
            Quaternion rot =_subSkill.Fx.transform.rotation;
            // Raycast throttled to about 30 per second; on frames without a ray, or when it
            // misses, the weapon holds where it is.
            if (_curTime >= 0.0333f)
            {
                _curTime -= 0.0333f;
                if(Physics.Raycast(Camera.main.ScreenPointToRay(PlayerCtrl.LocalPlayerInstance.JoyStick.thumbTransform.position),out var hit, 999, 1 << 18))
                {
                    _clickPoint = hit.point;
                    _point = _clickPoint;
                    _point.y = _subSkill.Ctrl.modelEntity.Transform_FXParent.transform.position.y;
                    Vector3 direction = (_point - _subSkill.Fx.transform.position);
                    _point += _subSkill.Fx.transform.right * _offset + _subSkill.Fx.transform.forward * _offset;
                    rot = Quaternion.LookRotation(_point - _subSkill.Fx.transform.position);
                }
            }

            _lerpSpeed = 0.4f;
            // Each frame closes 40% of the remaining gap, so a point 10 units away is 6 away after
            // one frame and 3.6 after two.
            lerpValue = 0.4f;
            // Fixed factor 0.4 each time the ray hits.
            _subSkill.Fx.transform.rotation = Quaternion.Lerp(_subSkill.Fx.transform.rotation, rot, lerpValue);
            _subSkill.Fx.transform.position = Vector3.Lerp(_subSkill.Fx.transform.position,_point,_lerpSpeed);


        }
        else if (_hasFlyBack)
        {
            Calculate();
            _subSkill.Fx.transform.rotation = _fxRot;
            _subSkill.Fx.transform.position = _calculatePos;
        }
        else
        {
            _subSkill.Fx.transform.rotation = _fxRot;
            _subSkill.Fx.transform.position = _calculatePos;
        }

    }



    public void Fly(bool activeFly)
    {
        // The event value is inverted: true stops flying and, if a flight was active, starts
        // circling the click point; false starts flying. Resetting _curTime makes the next ray
        // wait a full interval.
        activeFly = !activeFly;
        if (activeFly)
        {
            _hasFlyBack = false;
        }
        else
        {
            if (_activeFly)
            {
                _hasFlyBack = true;
            }  
        }
        _activeFly = activeFly;
        _curTime = 0;
    }

    public override void End()
    {
        base.End();
        // Removes the FxFly handler added in the constructor.
        _subSkill.Notify.release<bool>((ushort)SubSkillBase.SubSkillEvent.FxFly, Fly);
    }
}
