/*
 * Plays one of two animations on the animator under the effect's collider root when event 129
 * arrives, choosing by its bool argument.
 */
using UnityEngine;

public class SkillTrigger_FxAnimation : SkillTrigger.SkillTriggerBase
{
    private string _anim1;
    private string _anim2;
    private Animator _animator;

    public SkillTrigger_FxAnimation(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, string anim1, string anim2) : base(index, subSkillBase, condition)
    {
        this._anim1 = anim1;
        this._anim2 = anim2;
        _subSkill.Notify.add<bool>(129, PlayAnim);
    }

    public override void Start()
    {
        base.Start();
        // PlayAnim uses this animator, so Start must run before event 129 is broadcast.
        _animator = _subSkill.Fx.GetComponent<SkillCollider.SkillCollider>().Root.GetComponent<Animator>();
    }

    void PlayAnim(bool fly)
    {
        // Each call restarts the chosen clip from time 0 on layer 0.
        if(fly)
        {
            _animator.Play(_anim2, 0, 0);
        }
        else
        {
            _animator.Play(_anim1, 0, 0);
        }
    }
}
