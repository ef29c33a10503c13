/*
 * Dashes the owner along a fixed local direction. Start clears the sprint buffs, plays the attack
 * animations, saves the owner's layer and then switches it to IgnoreTerrain, and starts a flat
 * tween to a point backed off from obstacles. Action counts time against the tween's length, and
 * End restores the saved layer and broadcasts the change with false.
 */
using UnityEngine;
using DG.Tweening;

public class SkillTrigger_Jump : SkillTrigger.SkillTriggerBase
{
    float _jumpTotalTime = 0.7f;

    float _jumpTime;

    Vector3 _dir;

    /// <summary>
    /// _dir (in the owner's local space) and _dis are the dash's direction and distance, given at
    /// construction.
    /// </summary>
    float _dis;

    int _layer;

    public SkillTrigger_Jump(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, Vector3 dir, float dis) : base(index, subSkillBase, condition)
    {
        _dir = dir;
        _dis = dis;
    }

    public override void Start()
    {
        base.Start();
        _subSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.Sprint);
        _subSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.SprintAndAddSpeedArea);
        SubSkill.Ctrl.modelEntity.PlayAttack();
        SubSkill.Ctrl.modelEntity.PlaySkill((int)AnimeIndex.Skill2);
        _layer = _subSkill.Ctrl.gameObject.layer;
        _jumpTime = 0;
        _subSkill.Ctrl.gameObject.layer = (int)RealLayer.IgnoreTerrain;
        Vector3 toPos = GetFlashPoint();
        // A jump power of 0 with one jump makes DOJump a straight, linear move that lasts
        // _jumpTotalTime.
        SubSkill.Ctrl.transform.DOJump(toPos, 0f, 1, _jumpTotalTime).SetEase(Ease.Linear);
    }

    public override void Action()
    {
        base.Action();
        _jumpTime += Time.deltaTime;
        if (_jumpTime >= _jumpTotalTime)
        {
            End();
        }
    }

    public override void End()
    {
        base.End();
        _subSkill.Ctrl.gameObject.layer = _layer;
        SubSkill.Notify.broadcast(ConstDefine.E_Change_SkillTrigger, false);
    }

    private Vector3 GetFlashPoint()
    {
        // The local direction is turned into world space and then flattened, so the dash stays
        // level whatever the owner's tilt.
        Vector3 dir = SubSkill.Ctrl.SelfTrans.TransformDirection(_dir);
        dir.y = 0;
        Vector3 toPos = _subSkill.Ctrl.transform.position + dir * _dis;
        RaycastHit hitInfo;
        // A sphere of radius 0.4 is cast down from 30 units above the target point against
        // obstacle and terrain colliders.
        bool hit = Physics.SphereCast(toPos + new Vector3(0, 30, 0), 0.4f, Vector3.down, out hitInfo, 30, 1 << (int)RealLayer.AfterPhysicsObsc | 1 << (int)RealLayer.Terrain);
        if (!hit)
        {
            return toPos;
        }
        bool isHit = true;
        do
        {
            // Each step moves the point 0.4 back toward the owner and tests again until nothing is
            // hit, so a 1-unit blocked stretch takes three steps to clear.
            toPos += -dir * 0.4f;
            isHit = Physics.SphereCast(new Ray(toPos + new Vector3(0, 30, 0), Vector3.down), 0.4f, 30, 1 << (int)RealLayer.AfterPhysicsObsc | 1 << (int)RealLayer.Terrain);
        } while (isHit);
        toPos = new Vector3(toPos.x, _subSkill.Ctrl.transform.position.y, toPos.z);
        return toPos;
    }
}
