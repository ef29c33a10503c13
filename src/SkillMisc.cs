using UnityEngine;

/// <summary>
/// 减益的编号（用作免疫 buff 的 id 后缀）
/// </summary>
public enum DeBuffIDEnum
{
    CantBeSilenced = 23,
}

/// <summary>
/// 角色层的另一种写法（与 LayerEnum 同值）
/// </summary>
public enum BipedLayerCfgType
{
    Stealth = LayerEnum.InvincibleLayer,
}

/// <summary>
/// 特效上的曲线：抛物线落下的高度随时间变化
/// </summary>
public class SkillCollider_AnimationCurve : MonoBehaviour
{
    public AnimationCurve AnimationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
}
