/*
 * Turns the caster toward one chosen target in a single frame and ends. Start picks the range (the
 * skill Distance only when _isLimit is set and the Distance is positive, else 999), lets
 * FindTarget resolve and record the target, and then rotates the caster about y only. FindTarget
 * is static and shared with SkillTrigger_FxConnectTarget, which relies on it writing TargetId and
 * TargerPos.
 */
using UnityEngine;

/// <summary>
/// 转向技能目标：目标为 SkillTarget.TargetId 的角色，没有时找最近的敌人（isLimit 时只在技能距离内），
/// 写入技能目标的 id 和位置。offset 为偏转的角度：setStartEuler 时写入 SkillTarget.StartEuler（技能的方向），
/// haveOffset 时释放者也转这个角度
/// </summary>
public class SkillTrigger_AimTarget : SkillTrigger.SkillTriggerBase
{
    private bool _isLimit;
    private bool _haveOffset;
    private float _offset;
    private bool _setStartEuler;

    public SkillTrigger_AimTarget(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, bool isLimit = true, bool haveOffset = false, float offset = 0f, bool setStartEuler = true) : base(index, skillBase, condition)
    {
        _isLimit = isLimit;
        _haveOffset = haveOffset;
        _offset = offset;
        _setStartEuler = setStartEuler;
    }

    public override void Start()
    {
        base.Start();
        CharacterBaseCtrl ctrl = _subSkill.Ctrl;
        RuneSkillData dt = SkillTrigger.ParseSkillTxt.Instance.GetRuneSkillData(_subSkill.MainSkillId);
        float range = _isLimit && dt != null && dt.Distance > 0 ? dt.Distance : 999f;
        CharacterBaseCtrl target = FindTarget(ctrl, _subSkill.SkillTarget, range);
        if (target != null && target != ctrl)
        {
            Vector3 dir = target.SelfTrans.position - ctrl.SelfTrans.position;
            // Flattening onto the ground plane keeps the caster upright when the target stands
            // higher or lower.
            dir.y = 0;
            // The turn is skipped when the target is practically on top of the caster, where
            // LookRotation would get a near-zero vector.
            if (dir.sqrMagnitude > 0.0001f)
            {
                float yaw = Quaternion.LookRotation(dir).eulerAngles.y;
                ctrl.SelfTrans.rotation = Quaternion.Euler(0, yaw + (_haveOffset ? _offset : 0), 0);
                if (_setStartEuler && _subSkill.SkillTarget != null)
                {
                    // Unlike the caster's turn, the offset is always added here: with offset 30
                    // and haveOffset false, the caster faces yaw while the skill direction is yaw
                    // + 30.
                    _subSkill.SkillTarget.StartEuler = new Vector3(0, yaw + _offset, 0);
                }
            }
        }
        End();
    }

    /// <summary>
    /// 技能目标的角色，没有时 range 内最近的敌人；写入 skillTarget 的 id 和位置
    /// </summary>
    public static CharacterBaseCtrl FindTarget(CharacterBaseCtrl ctrl, SkillTarget skillTarget, float range)
    {
        CharacterBaseCtrl target = skillTarget != null ? RoomDataManager.instance.GetPlayerCtrl(skillTarget.TargetId) : null;
        // A dead or unknown TargetId falls back to the nearest enemy in range; with a null
        // skillTarget only that search runs and nothing is written back.
        if (target == null || target.HasDead)
        {
            target = SkillTools.GetSkillTarget_MinDis(ctrl, SkillTargetEnum.Enemy, false, range, false);
        }
        if (target != null && skillTarget != null)
        {
            skillTarget.TargetId = target.OwnerID;
            skillTarget.TargerPos = target.SelfTrans.position;
        }
        return target;
    }
}
