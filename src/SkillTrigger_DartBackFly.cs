/*
 * Flies the dart effect back toward the player matching the owner id. Start builds a follow action
 * on that player and levels the effect to its yaw only. Each frame the follow action moves the
 * effect, and a failed dart result is broadcast once the dart is back near the owner. A
 * fly-distance notification resets the follow action.
 */
using DG.Tweening;
using UnityEngine;
/// <summary>
/// 返回大招飞镖的控制器
/// </summary>
public class SkillTrigger_DartBackFly : SkillTrigger.SkillTriggerBase
{
    protected FlyAction.FlyParam _flyParam;
    protected FlyActionBase _flyAction;

    public SkillTrigger_DartBackFly(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, FlyAction.FlyParam param) : base(index, subSkillBase, condition)
    {
        _flyParam = param;
        // The subscription lasts from construction until End releases it.
        SubSkill.Notify.add(SkillNotifyType.OnEvent_DartFlyDis, RefreshFlyDis);
    }

    public FlyAction.FlyParam FlyParam
    {
        get
        {
            return _flyParam;
        }
    }

    public override void Start()
    {
        base.Start();
        CharacterBaseCtrl target = RoomDataManager.instance.GetPlayerCtrl(SubSkill.Ctrl.OwnerID);
        _flyAction = new FlyAction_Follow(target);
        _flyAction.Init(_flyParam);
        SubSkill.Fx.transform.rotation = Quaternion.Euler(0, SubSkill.Fx.transform.eulerAngles.y, 0);
    }

    public override void Action()
    {
        base.Action();
        _flyAction.FlyUpdate(SubSkill.Fx);

        // A squared horizontal distance under 2 means the dart is closer than about 1.41 units.
        if (SkillTools.XZSqrMagnitude(SubSkill.Ctrl.transform.position, SubSkill.Fx.transform.position) < 2)
        {
            SubSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, false);
        }
    }

    public override void End()
    {
        base.End();
        SubSkill.Notify.release(SkillNotifyType.OnEvent_DartFlyDis, RefreshFlyDis);
    }

    void RefreshFlyDis()
    {
        _flyAction.Reset();
    }
}
