/*
 * Start applies the buffs through the inherited AddBuffs and resets the clock, and each Action
 * advances the clock and checks whether it is time to end. End removes only the buffs recorded in
 * _added and clears that list. It then optionally plays the end animation and asks the sub-skill
 * to finish. Lingering reports true when no effect carries a positive time, and in that case the
 * trigger waits on OthersEnded instead of its clock.
 */
using System.Collections.Generic;
using EventT;
using UnityEngine;

/// <summary>
/// 加 buff 并在 buff 的时间（效果中最长的 effectTime）后移除；时间不大于 0 时在子技能的其它触发器结束时移除。
/// 移除后切到 endAnim 动作，finish 时结束子技能
/// </summary>
public class SkillTrigger_AddBuffInTime : SkillTrigger_AddBuff, ILingerTrigger
{
    private string _endAnim;
    private bool _finish;
    private float _duration;
    private float _passTime;

    public SkillTrigger_AddBuffInTime(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, IList<SkillEffect> effects, string endAnim = "", bool finish = false) : base(index, skillBase, condition, effects)
    {
        _endAnim = endAnim;
        _finish = finish;
        for (int i = 0; i < _effects.Count; i++)
        {
            // The duration starts at 0, so effect times 2 and 5 give 5, while times that are all
            // zero or negative leave 0 and select the wait-for-others mode.
            _duration = Mathf.Max(_duration, _effects[i].effectTime);
        }
    }

    public bool Lingering
    {
        get { return _duration <= 0; }
    }

    public override void Start()
    {
        _triggerState = SkillTrigger.TriggerState.Running;
        AddBuffs();
        _passTime = 0;
    }

    public override void Action()
    {
        base.Action();
        _passTime += Time.deltaTime;
        if (_duration > 0 ? _passTime >= _duration : _subSkill.OthersEnded())
        {
            End();
        }
    }

    public override void End()
    {
        // The state is read before base.End so the cleanup runs only when ending from Running; an
        // End on a waiting or already ended trigger skips buff removal, the animation and the
        // broadcast.
        bool running = _triggerState == SkillTrigger.TriggerState.Running;
        base.End();
        if (!running)
        {
            return;
        }
        foreach (KeyValuePair<CharacterBaseCtrl, SkillEffect> pair in _added)
        {
            SkillTrigger.Buff.BuffBase buff = pair.Key.BuffManager.GetBuff(pair.Value.effectType);
            // The buff is finished only while the one on the character still carries the id
            // GetBuffId gives for this effect, so a same-type buff that has since replaced it is
            // left alone.
            if (buff != null && buff.Id == GetBuffId(pair.Value))
            {
                buff.Finish();
            }
        }
        _added.Clear();
        if (!string.IsNullOrEmpty(_endAnim) && _subSkill.Ctrl.Animator != null)
        {
            _subSkill.Ctrl.Animator.CrossFade(_endAnim, 0.05f);
        }
        if (_finish)
        {
            _subSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_END, false);
        }
    }
}
