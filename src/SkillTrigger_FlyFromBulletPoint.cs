/*
 * Builds a path object by FlyType and flies the sub-skill's effect each frame until the remaining
 * distance reaches zero, aiming the effect horizontally from the caster toward the model's shoot
 * start point. The aim is computed in Start before any delay, so a delayed flight uses the
 * direction the caster had at Start. Event 107 resets the path object; it is subscribed in the
 * constructor and released in End.
 */
using UnityEngine;
using EventT;

public class SkillTrigger_FlyFromBulletPoint : SkillTrigger.SkillTriggerBase
{
    protected FlyType _flyType;
    protected FlyAction.FlyParam _flyParam;
    protected FlyActionBase _flyAction;
    protected float _remainDistance;
    protected string[] _actionParam;
    protected float _delayTime;
    public FlyAction.FlyParam FlyParam
    {
        get
        {
            return _flyParam;
        }
    }
    protected float _time;

    public override void Start()
    {
        GetFlyAction(_flyType, _flyParam);
        RefreshFlyDis();
        // Both points are flattened to y = 0, so the aim lies in the horizontal plane. If the
        // shoot point is straight above the caster, the direction is zero and Unity's LookRotation
        // gives the identity rotation.
        var nozzlePos = _subSkill.Ctrl.modelEntity.Transform_ShootStartPoint.position;
        var ownerPos = _subSkill.Ctrl.SelfTrans.position;
        nozzlePos.y = 0f;
        ownerPos.y = 0f;
        var tarQ = Quaternion.LookRotation(nozzlePos- ownerPos);
        if (_delayTime > 0f)
        {
            // The delay is in milliseconds, so 0.5 seconds becomes 500. base.Start, the rotation
            // and the flight start all run in the callback.
            TimerSystem.Inst.AddModeTimer((int)(this._delayTime * 1000f), delegate ()
            {
                base.Start();
                this._subSkill.Fx.transform.rotation = tarQ;
                this._flyAction.Start(this._subSkill.Fx);
            }, false);
            return;
        }
        base.Start();
        this._subSkill.Fx.transform.rotation = tarQ;
        this._flyAction.Start(this._subSkill.Fx);
    }
    
    public override void Action()
    {
        base.Action();
        this._remainDistance = this._flyAction.FlyUpdate(base.SubSkill.Fx);
        if (this._remainDistance <= 0f)
        {
            // Only the event is broadcast here; End is not called.
            base.SubSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_END, false);
        }
    }


    public override void End()
    {
        base.End();
        base.SubSkill.Notify.release(107, new Callback(this.RefreshFlyDis));
    }

    public SkillTrigger_FlyFromBulletPoint(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, FlyType flyType, FlyAction.FlyParam param, float delayTime = 0f) : base(index, skillBase, condition)
    {
        this._flyType = flyType;
        this._flyParam = param;
        this._delayTime = delayTime;
        // RefreshFlyDis resets _flyAction, so this handler relies on GetFlyAction having run.
        base.SubSkill.Notify.add(107, new Callback(this.RefreshFlyDis));
    }

    protected virtual void GetFlyAction(FlyType flyType, FlyAction.FlyParam param)
    {
        switch (flyType)
        {
            case FlyType.Line:
            // Both types use the straight path.
            case FlyType.Multiple:
                this._flyAction = new FlyAction.FlyActionStraight();
                break;
            case FlyType.Curve:
                {
                    // The temporary object only converts StartEuler into a forward direction for
                    // the curve and is destroyed afterward.
                    GameObject gameObject = new GameObject();
                    gameObject.transform.rotation = Quaternion.Euler(this.SubSkill.SkillTarget.StartEuler);
                    this._flyAction = new FlyActionCurve(this.SubSkill.Ctrl.SelfTrans, gameObject.transform.forward);
                    UnityEngine.Object.Destroy(gameObject);
                    break;
                }
            case FlyType.Around:
                this._flyAction = new FlyAction_Around(this.SubSkill.Ctrl);
                break;
            case FlyType.Follow:
                {
                    // With no player for the target id, the effect copies the caster's rotation,
                    // and the follow path gets a null target.
                    var targetCtrl = RoomDataManager.instance.GetPlayerCtrl(this._subSkill.SkillTarget.TargetId);
                    if (targetCtrl == null)
                    {
                        this.SubSkill.Fx.transform.rotation = this.SubSkill.Ctrl.SelfTrans.rotation;
                    }
                    this._flyAction = new FlyAction_Follow(targetCtrl);
                    break;
                }
                
            case FlyType.SLine:
                this._flyAction = new FlyAction_SLine(this.SubSkill.Ctrl.SelfTrans);
                break;
            case FlyType.ReflectLine:
                this._flyAction = new FlyAction_ReflectFly(this.SubSkill.Ctrl);
                break;
            case FlyType.ReflectFollow:
                this._flyAction = new FlyAction_ReflectFollow(this.SubSkill.Ctrl);
                break;
            case FlyType.Reflect:
                this._flyAction = new FlyAction_Reflect(this.SubSkill.Ctrl);
                break;
            case FlyType.CurveAngle:
                {
                    GameObject gameObject = new GameObject();
                    gameObject.transform.rotation = Quaternion.Euler(this.SubSkill.SkillTarget.StartEuler);
                    this._flyAction = new FlyAction_CurveAngle(this.SubSkill.Ctrl.SelfTrans, gameObject.transform.forward);
                    UnityEngine.Object.Destroy(gameObject);
                    break;
                }
                
            case FlyType.DropDown:
                this._flyAction = new FlyAction_DropDown();
                break;
            case FlyType.DropFollow:
                {
                    var targetCtrl = RoomDataManager.instance.GetPlayerCtrl(this._subSkill.SkillTarget.TargetId);
                    if (targetCtrl == null)
                    {
                        this.SubSkill.Fx.transform.rotation = this.SubSkill.Ctrl.SelfTrans.rotation;
                    }
                    // Overrides any rotation set above with the Euler from param, which must be a
                    // FlyParam_DropFollow for the cast to succeed.
                    this._subSkill.Fx.transform.rotation =
                        Quaternion.Euler((param as FlyAction.FlyParam_DropFollow).Euler);
                    this._flyAction = new FlyAction_DropFollow(targetCtrl);
                    break;
                }
                
        }
        // Only Init is guarded; an exception is logged with the sub-skill id and otherwise
        // ignored, and Init is skipped while _flyAction is null.
        if (this._flyAction != null)
        {
            try
            {
                this._flyAction.Init(param);
            }
            catch
            {
                Debug.LogError(this._subSkill.SubSkillId + " 参数配置错误");
            }
        }
    }

    protected void RefreshFlyDis()
    {
        this._flyAction.Reset();
    }

}
