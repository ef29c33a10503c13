/*
 * Charges the owner toward the sub-skill's target while spinning it. Start cuts the path short at
 * the first obstacle, terrain or layer-15 collider within maxDistance, then starts a move whose
 * completion callback is End. Each Action call adds 20 degrees of yaw, and ends the trigger early
 * if the owner has died. End resets the animation and rotation lock, removes the speed-up and
 * debuff-immunity buffs, shuts down the main skill entity and broadcasts the change with false.
 */
using DG.Tweening;
using UnityEngine;

public class SkillTrigger_MoveAndRotate : SkillTrigger.SkillTriggerBase
{
    //前摇动作等待时间
    float animTime;

    //冲锋距离
    float maxDistance;

    //冲锋自动结束时间
    float interruptTime;

    Vector3 movePos;

    Vector3 lastEuler;

    public SkillTrigger_MoveAndRotate(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float delay, 
        float distance, float interrupt)
        : base(index, subSkillBase, condition)
    {
        maxDistance = distance;
        animTime = delay;
        interruptTime = interrupt;
    }

    public override void Start()
    {
        base.Start();
        movePos = _subSkill.SkillTarget.TargerPos;
        //防止把障碍物冲过去
        Vector3 from = SubSkill.Ctrl.transform.position;
        Vector3 toDir = (movePos - from).normalized;
        RaycastHit hitInfo;
        // The ray reaches only maxDistance, so a target farther away with nothing hit in range
        // keeps its original point.
        if (Physics.Raycast(from, toDir, out hitInfo, maxDistance, 1 << (int)RealLayer.AfterPhysicsObsc | 1 << (int)RealLayer.Terrain | 1 << 15))
        {
            movePos = hitInfo.point;
        }
        _subSkill.Ctrl.MoveComponent.Stop();
        // The lock is set here and cleared in End, so it holds only for the length of the charge.
        _subSkill.Ctrl.LockRotateWhenMove = true;
        _subSkill.Ctrl.MoveComponent.Move(movePos, _subSkill.Ctrl.ppData.ModelRadius, new Callback(End));
        // The spin starts from the current facing; at 60 calls per second, 20 degrees per call
        // comes to 1200 degrees per second.
        lastEuler = SubSkill.Ctrl.SelfTrans.rotation.eulerAngles;
    }

    public override void Action()
    {
        base.Action();
        if (_subSkill.Ctrl.HasDead)
        {
            End();
            return;
        }
        lastEuler += new Vector3(0, 20, 0);
        SubSkill.Ctrl.SelfTrans.rotation = Quaternion.Euler(lastEuler);
    }

    public override void End()
    {
        base.End();
        _subSkill.Ctrl.modelEntity.Animator.CrossFade("walk", 0.05f);
        _subSkill.Ctrl.LockRotateWhenMove = false;
        SubSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.SpeedUp);
        SubSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.ImmuneDeBuff);
        SkillEntityBase skillEntity = _subSkill.Ctrl.SkillComponent.GetSkillItemBySkillId(_subSkill.MainSkillId);
        if (skillEntity != null && skillEntity.SkillMain != null)
        {
            skillEntity.SkillMain.ShutDown();
        }
        SubSkill.Notify.broadcast(ConstDefine.E_Change_SkillTrigger, false);
    }
}
