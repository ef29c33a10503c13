/*
 * Rotates the parsed offset once by euler in Start, before PlayFx places the effect from it.
 */
using UnityEngine;

/// <summary>
/// 按释放者的朝向再转 euler 后放偏移，用来把一排子弹横着排开（偏移沿 z，euler 转 90 度即为左右）
/// </summary>
public class SkillTrigger_PlayFxByScreenPos : SkillTrigger_PlayFx
{
    private Quaternion _offsetRot;

    public SkillTrigger_PlayFxByScreenPos(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string FxName, string position, Vector3 euler, bool followRot = false, float scaleAddPercent = 0f, float fxScale = 1f, float scaleAdd = 0f, bool followAtkPos = true)
        : base(index, skillBase, condition, FxName, position, followRot, scaleAddPercent, fxScale, scaleAdd, followAtkPos)
    {
        _offsetRot = Quaternion.Euler(euler);
    }

    public override void Start()
    {
        // 偏移先按 euler 转，特效本身仍朝释放者的方向
        _offset = _offsetRot * _offset;
        // Resetting to identity means a repeated Start leaves the already rotated offset as it is;
        // offset (0,0,1) with euler (0,90,0) becomes (1,0,0) once.
        _offsetRot = Quaternion.identity;
        base.Start();
    }
}
