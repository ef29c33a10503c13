/*
 * At each check interval, projects onto the screen where the effect will be one frame ahead at the
 * given speed. When that point falls outside the 2D canvas rectangle, it broadcasts a failed dart
 * result. It does nothing if there is no effect.
 */
using UnityEngine;
using System;

/// <summary>
/// 检测技能效果如果没有弹墙
/// </summary>
public class SkillTrigger_CheckSreen : SkillTrigger.SkillTriggerBase
{
    float _checkInterval;
    float _speed;
    float _curTime;

    public SkillTrigger_CheckSreen(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float checkInterval, float speed) : base(index, subSkillBase, condition)
    {
        _checkInterval = checkInterval;
        _speed = speed;
    }

    public override void Start()
    {
        base.Start();
        _curTime = 0;
    }

    public override void Action()
    {
        base.Action();
        _curTime += Time.deltaTime;
        if (_curTime >= _checkInterval)
        {
            // Only the excess time carries over, so checks stay on the interval grid.
            _curTime = _curTime - _checkInterval;
            if (SubSkill.Fx != null)
            {
                // The look-ahead is speed times this frame's delta along the effect's forward
                // direction; for example, speed 20 at 0.05 s looks 1 unit ahead.
                Vector3 curScreenPos = Camera.main.WorldToScreenPoint(SubSkill.Fx.transform.position + SubSkill.Fx.transform.forward * _speed * Time.deltaTime);
                if (!RectTransformUtility.RectangleContainsScreenPoint(GameModeManager.Instance.Canvas2D.transform as RectTransform, curScreenPos))
                {
                    SubSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, false);
                }
            }
        }
    }

    public override void End()
    {
        base.End();
    }
}
