/*
 * Changes the caster's model visibility and physics layer as one trigger of a sub-skill. Start
 * saves the current model active state and layer, then applies the new values. With isReverse it
 * ends at once and keeps the change; otherwise it stays open until Action sees the sub-skill's
 * other triggers finished, and End restores the saved values. Lingering is always true.
 */
using UnityEngine;

/// <summary>
/// 显示或隐藏释放者的模型，并把释放者放到 layer 层。
/// isReverse 为 true 时改动一直保留（由后面的 ActiveSelf 改回）；为 false 时子技能结束时恢复原样
/// </summary>
public class SkillTrigger_ActiveSelf : SkillTrigger.SkillTriggerBase, ILingerTrigger
{
    protected bool _active;
    protected int _layer;
    protected bool _isReverse;
    private bool _oldActive;
    private int _oldLayer;
    private bool _restore;

    public SkillTrigger_ActiveSelf(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, bool isVisible, int layer, bool isReverse = false) : base(index, subSkillBase, condition)
    {
        _active = isVisible;
        _layer = layer;
        _isReverse = isReverse;
    }

    public bool Lingering
    {
        get { return true; }
    }

    public override void Start()
    {
        base.Start();
        CharacterBaseCtrl ctrl = _subSkill.Ctrl;
        // Saved before any change so that End can put back exactly what was there.
        _oldActive = ctrl.modelEntity.gameObject.activeSelf;
        _oldLayer = ctrl.gameObject.layer;
        ctrl.modelEntity.gameObject.SetActive(_active);
        ctrl.gameObject.layer = _layer;
        // Set before the End call below, so a reverse trigger ends without restoring anything.
        _restore = !_isReverse;
        if (_isReverse)
        {
            End();
        }
    }

    public override void Action()
    {
        base.Action();
        // Stays open while any other trigger of the sub-skill is still running.
        if (_subSkill.OthersEnded())
        {
            End();
        }
    }

    public override void End()
    {
        // 要显示的还没开始就被结束（技能被打断）时也显示，免得释放者一直隐身
        bool showNow = _active && _triggerState == SkillTrigger.TriggerState.Wait;
        base.End();
        if (showNow)
        {
            _subSkill.Ctrl.modelEntity.gameObject.SetActive(true);
            _subSkill.Ctrl.gameObject.layer = _layer;
        }
        if (_restore)
        {
            // Cleared before restoring so that End reached both from Action and from an
            // interruption restores only once.
            _restore = false;
            _subSkill.Ctrl.modelEntity.gameObject.SetActive(_oldActive);
            _subSkill.Ctrl.gameObject.layer = _oldLayer;
        }
    }
}
