/*
 * Supplies data for a skill that takes everything except InitConfig from Skill_20000076. Its
 * function buff gives the attacker SpeedUp with a Fixed effectValue of 8, buff id "20000113_32"
 * and fx "109058_2". It registers the data and this config under "20000113" and, unlike the other
 * skills here, does not set IgnoreInitCd.
 */
using UnityEngine;
using SkillTrigger;
/// <summary>
///     冲刺的时候加速
/// </summary>
public class Skill_20000113 : Skill_20000076
{
    public Skill_20000113()
    {
    }

    public override void InitConfig()
    {
        _id = "20000113";
        BuffRuneData funcData = new BuffRuneData();
        // This calls SetFunctionBuff with a single SkillEffect rather than an array.
        funcData.SetFunctionBuff(new SkillEffect
        {
            skillId = _id + "_" + 32, buffTarget = SkillEffect.BuffTargetType.Atker, effectType = SkillEffectType.SpeedUp, effectTime = -1,
            effectInterval = -1, effectDis = 0, damageType = DamageType.Fixed, effectValue = 8f, buffProbability = 100f, FxName = "109058_2",
            SuperpositionMax = 1
        });
        PointerDt skillPointerDt = new PointerDt(PointerType.Appoint, 8,40);
        RuneFxData _fxData = new RuneFxData("", "109058_2_1_a", "", 1,0, "Skill3", "0|0|0",0, 1.9f);
        _dt = new RuneSkillData(_id, funcData, FunctionType.Function, DamageType.AttackPercent, 1, 6, skillPointerDt, _fxData);
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
