/*
 * Combat math: FightTools turns a damage type and value into final damage using the attacker's
 * stats and the target's total buff additions. SkillTools picks targets by distance on the
 * horizontal XZ plane, building candidates from RoomDataManager filtered by range and by self.
 * Best then keeps the candidate with the highest score, and minimum searches negate their score so
 * the same maximum search serves them. GetTargetBySeachType maps a rune search type to one of
 * these selectors, each centered on the caster's position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 伤害计算
/// </summary>
public static class FightTools
{
    /// <summary>
    /// 攻击力百分比：攻击者攻击力 × value；固定：value；自身最大血量百分比：攻击者最大血量 × value。
    /// 再乘目标的受伤加成减去减伤
    /// </summary>
    public static float GetDamage(DamageType type, CharacterBaseCtrl atker, CharacterBaseCtrl target, float value)
    {
        float damage;
        switch (type)
        {
            case DamageType.AttackPercent:
                // A missing attacker makes the percentage types deal 0 rather than throw.
                damage = atker != null ? atker.Attack * value : 0;
                break;
            case DamageType.SelfMaxHpPercent:
                damage = atker != null ? atker.MaxHealth * value : 0;
                break;
            default:
                // Fixed damage and any other type use value directly.
                damage = value;
                break;
        }
        if (target != null)
        {
            BufferAddition add = target.TotalAddition.Add;
            // Attack 100 with value 1.5 gives 150; with damage increase 0.2 and reduction 0.5 the
            // factor is 0.7, so 105. The factor is clamped at 0, so a reduction larger than 1 plus
            // the increase gives 0 damage, never healing.
            damage *= Mathf.Max(0, 1 + add.BeDamageInCreaseValue - add.DamageReductionValue);
        }
        return damage;
    }
}

/// <summary>
/// 技能选目标和位置计算
/// </summary>
public static class SkillTools
{
    public static float XZMagnitude(Vector3 a, Vector3 b)
    {
        return Mathf.Sqrt(XZSqrMagnitude(a, b));
    }

    /// <summary>
    /// Height is ignored, so units at different heights compare by ground distance.
    /// </summary>
    public static float XZSqrMagnitude(Vector3 a, Vector3 b)
    {
        float x = a.x - b.x;
        float z = a.z - b.z;
        return x * x + z * z;
    }

    /// <summary>
    /// 闪现落点：目标点高度取起点
    /// </summary>
    public static Vector3 GetFlashPoint(Vector3 from, Vector3 to)
    {
        return new Vector3(to.x, from.y, to.z);
    }

    /// <summary>
    /// 以 pos 为中心 range 内、相对 ctrl 为 type 的活着的角色
    /// </summary>
    public static CharacterBaseCtrl[] GetSkillTargets(CharacterBaseCtrl ctrl, Vector3 pos, SkillTargetEnum type, float range, bool includeSelf)
    {
        List<CharacterBaseCtrl> list = new List<CharacterBaseCtrl>();
        foreach (CharacterBaseCtrl c in RoomDataManager.instance.GetCtrls(ctrl, type))
        {
            // Range uses horizontal distance from pos, and a target exactly at range is included.
            if ((includeSelf || c != ctrl) && XZMagnitude(c.SelfTrans.position, pos) <= range)
            {
                list.Add(c);
            }
        }
        return list.ToArray();
    }

    public static CharacterBaseCtrl GetSkillTarget_MinDis(CharacterBaseCtrl ctrl, SkillTargetEnum type, bool includeSelf, float range, bool checkVisible)
    {
        // Negated squared distance makes the nearest score highest; squared values keep the same
        // order as distances without a square root.
        return Best(GetSkillTargets(ctrl, ctrl.SelfTrans.position, type, range, includeSelf), c => -XZSqrMagnitude(c.SelfTrans.position, ctrl.SelfTrans.position));
    }

    public static CharacterBaseCtrl GetSkillTarget_MaxDis(CharacterBaseCtrl ctrl, SkillTargetEnum type, bool includeSelf, float range, bool checkVisible)
    {
        return Best(GetSkillTargets(ctrl, ctrl.SelfTrans.position, type, range, includeSelf), c => XZSqrMagnitude(c.SelfTrans.position, ctrl.SelfTrans.position));
    }

    public static CharacterBaseCtrl GetSkillTarget_MinHp(CharacterBaseCtrl ctrl, Vector3 pos, SkillTargetEnum type, bool includeSelf, float range)
    {
        return Best(GetSkillTargets(ctrl, pos, type, range, includeSelf), c => -c.Health);
    }

    public static CharacterBaseCtrl GetSkillTarget_MaxHp(CharacterBaseCtrl ctrl, Vector3 pos, SkillTargetEnum type, bool includeSelf, float range)
    {
        return Best(GetSkillTargets(ctrl, pos, type, range, includeSelf), c => c.Health);
    }

    public static CharacterBaseCtrl GetSkillTarget_MinHpPercent(CharacterBaseCtrl ctrl, Vector3 pos, SkillTargetEnum type, bool includeSelf, float range, bool checkVisible)
    {
        // Max(1, …) avoids division by zero; 30 of 120 health scores -0.25 and beats 90 of 120 at
        // -0.75.
        return Best(GetSkillTargets(ctrl, pos, type, range, includeSelf), c => -(float)c.Health / Mathf.Max(1, c.MaxHealth));
    }

    /// <summary>
    /// 随机一个目标，exclude 中的除外
    /// </summary>
    public static CharacterBaseCtrl GetSkillTarget_Random(CharacterBaseCtrl ctrl, Vector3 pos, SkillTargetEnum type, bool includeSelf, float range, CharacterBaseCtrl[] exclude)
    {
        List<CharacterBaseCtrl> list = new List<CharacterBaseCtrl>(GetSkillTargets(ctrl, pos, type, range, includeSelf));
        if (exclude != null)
        {
            list.RemoveAll(c => System.Array.IndexOf(exclude, c) >= 0);
        }
        // Returns null when no candidate remains after exclusion.
        return list.Count > 0 ? list[RandomTool.Range(0, list.Count)] : null;
    }

    public static CharacterBaseCtrl GetTargetBySeachType(CharacterBaseCtrl ctrl, RuneSkillData.SearchEnemyType searchType, SkillTargetEnum type, bool includeSelf, float range, bool checkVisible, bool ignoreRepeat)
    {
        switch (searchType)
        {
            case RuneSkillData.SearchEnemyType.MaxDis:
                return GetSkillTarget_MaxDis(ctrl, type, includeSelf, range, checkVisible);
            case RuneSkillData.SearchEnemyType.MinHp:
                return GetSkillTarget_MinHp(ctrl, ctrl.SelfTrans.position, type, includeSelf, range);
            case RuneSkillData.SearchEnemyType.MaxHp:
                return GetSkillTarget_MaxHp(ctrl, ctrl.SelfTrans.position, type, includeSelf, range);
            case RuneSkillData.SearchEnemyType.MinHpPercent:
                return GetSkillTarget_MinHpPercent(ctrl, ctrl.SelfTrans.position, type, includeSelf, range, checkVisible);
            case RuneSkillData.SearchEnemyType.Random:
                return GetSkillTarget_Random(ctrl, ctrl.SelfTrans.position, type, includeSelf, range, null);
            default:
                // MinDis and any search type not listed fall back to the nearest target.
                return GetSkillTarget_MinDis(ctrl, type, includeSelf, range, checkVisible);
        }
    }

    private static CharacterBaseCtrl Best(CharacterBaseCtrl[] list, System.Func<CharacterBaseCtrl, float> score)
    {
        CharacterBaseCtrl best = null;
        float bestScore = float.MinValue;
        for (int i = 0; i < list.Length; i++)
        {
            float s = score(list[i]);
            // best == null accepts the first candidate whatever its score, and later ones replace
            // it only when strictly higher, so ties keep the earlier one; an empty list returns
            // null.
            if (best == null || s > bestScore)
            {
                best = list[i];
                bestScore = s;
            }
        }
        return best;
    }
}
