/*
 * Plays a one-shot sound at the caster's current position and ends the trigger in the same Start
 * call, so it needs no further updates.
 */
using UnityEngine;

/// <summary>
/// 在释放者的位置播放音效（名字为空时不播），然后结束
/// </summary>
public class SkillTrigger_PlaySound : SkillTrigger.SkillTriggerBase
{
    private string _soundName;
    private float _volume;
    private MgrMusic.SoundType _soundType;

    public SkillTrigger_PlaySound(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string soundName, float volume = 1f, MgrMusic.SoundType soundType = MgrMusic.SoundType.Sound2D) : base(index, skillBase, condition)
    {
        _soundName = soundName;
        _volume = volume;
        _soundType = soundType;
    }

    public override void Start()
    {
        base.Start();
        // A null or empty name plays nothing, but the trigger still ends.
        if (!string.IsNullOrEmpty(_soundName))
        {
            // Unless given, volume is full and the sound type is 2D.
            MgrMusic.Instance.PlaySound(_subSkill.Ctrl.SelfTrans.position, _soundName, _volume, _soundType);
        }
        End();
    }
}
