/*
 * Drives the sub-skill's effect object along a flight path chosen by FlyType. Start builds the
 * path object through GetFlyAction, resets it, optionally aims the effect, and starts the flight,
 * either at once or after _delayTime through a timer. Action asks the path object for the
 * remaining distance each frame and broadcasts SKILLTRIGGER_ON_END once it reaches zero. Event
 * 107, subscribed in the constructor and released in End, resets the path object.
 */
using UnityEngine;
using EventT;

public class SkillTrigger_Fly : SkillTrigger.SkillTriggerBase
{
    protected FlyType _flyType;
    protected FlyAction.FlyParam _flyParam;
    protected FlyActionBase _flyAction;
    protected float _remainDistance;
    protected string[] _actionParam;
    protected float _delayTime;
    protected bool _setEuler;
    protected bool _setForwardEuler;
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
        // GetFlyAction must run first, because RefreshFlyDis calls Reset on the path object it
        // creates.
        this.GetFlyAction(this._flyType, this._flyParam);
        this.RefreshFlyDis();
        if (this._delayTime > 0f)
        {
            // The delay is passed in milliseconds, so 0.25 seconds becomes 250. The path object is
            // built now, while base.Start and the flight start wait for the timer.
            TimerSystem.Inst.AddModeTimer((int)(this._delayTime * 1000f), new Callback(delegate
            {
                // The sub-skill ended during the delay (e.g. its caster died) and its fx is gone.
                if (this._subSkill.Fx == null)
                    return;
                base.Start();
                if (this._setEuler)
                    this._subSkill.Fx.transform.rotation = Quaternion.Euler(this._subSkill.SkillTarget.StartEuler);
                // When both flags are set, the forward rotation is applied last and wins.
                if (this._setForwardEuler)
                    this._subSkill.Fx.transform.rotation = Quaternion.LookRotation( this._subSkill.Ctrl.SelfTrans.forward);
                this._flyAction.Start(this._subSkill.Fx);
            }), false);
            return;
        }
        base.Start();
        if (this._setEuler)
            this._subSkill.Fx.transform.rotation = Quaternion.Euler(this._subSkill.SkillTarget.StartEuler);
        if (this._setForwardEuler)
            this._subSkill.Fx.transform.rotation = Quaternion.LookRotation(this._subSkill.Ctrl.SelfTrans.forward);
        this._flyAction.Start(this._subSkill.Fx);
    }

    public override void Action()
    {
        base.Action();
        // The path object moves the effect and returns what is left of the flight.
        this._remainDistance = this._flyAction.FlyUpdate(base.SubSkill.Fx);
        if (this._remainDistance <= 0f)
        {
            // End is not called here; only the event is broadcast.
            base.SubSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_END, false);
        }
    }


    public override void End()
    {
        base.End();
        base.SubSkill.Notify.release(107, new Callback(this.RefreshFlyDis));
    }

    /// <summary>
    /// setEuler defaults to true, so the start euler is applied unless it is turned off.
    /// </summary>
    public SkillTrigger_Fly(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, FlyType flyType, FlyAction.FlyParam param, float delayTime = 0f, bool setEuler = true, bool followForward = false) : base(index, skillBase, condition)
    {
        this._flyType = flyType;
        this._flyParam = param;
        this._delayTime = delayTime;
        this._setEuler = setEuler;
        _setForwardEuler = followForward;
        base.SubSkill.Notify.add(107, new Callback(this.RefreshFlyDis));
    }

    protected virtual void GetFlyAction(FlyType flyType, FlyAction.FlyParam param)
    {
        // A type not listed here leaves _flyAction as it was.
        switch (flyType)
        {
            case FlyType.Line:
            // Line and Multiple share the straight path.
            case FlyType.Multiple:
                this._flyAction = new FlyAction.FlyActionStraight();
                break;
            case FlyType.Curve:
            {
                // The throwaway GameObject only turns StartEuler into a forward vector and is
                // destroyed right after.
                GameObject gameObject = new GameObject();
                gameObject.transform.rotation = Quaternion.Euler(this.SubSkill.SkillTarget.StartEuler);
                this._flyAction = new FlyActionCurve(this.SubSkill.Ctrl.SelfTrans, gameObject.transform.forward);
                Object.Destroy(gameObject);
                break;
            }
            case FlyType.Around:
                this._flyAction = new FlyAction_Around(this.SubSkill.Ctrl);
                break;
            case FlyType.Follow:
            {
                var targetCtrl = RoomDataManager.instance.GetPlayerCtrl(this._subSkill.SkillTarget.TargetId);
                // When no player has the target id, the effect takes the caster's rotation, and
                // the follow path is still built with a null target.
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
                Object.Destroy(gameObject);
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
                // Replaces the rotation set just above with the parameter's Euler; param must be a
                // FlyParam_DropFollow, or the cast yields null.
                this._subSkill.Fx.transform.rotation =
                    Quaternion.Euler((param as FlyAction.FlyParam_DropFollow).Euler);
                this._flyAction = new FlyAction_DropFollow(targetCtrl);
                break;
            }
        }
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
