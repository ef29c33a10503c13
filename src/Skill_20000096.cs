/*
 * Configures rune skill 20000096 on top of Skill_20000039 and overrides only InitConfig, not
 * GetFirstSkillBase. It builds the same cannot-be-silenced immunity buff as its sibling configs,
 * plus its own fx data and RuneSkillData, then registers the data and this object under _id.
 */
using UnityEngine;

public class Skill_20000096 : Skill_20000039
{
    public Skill_20000096()
    {
    }

    public override void InitConfig()
    {
        _id = "20000096";
        BuffRuneData functionBuffData = new BuffRuneData();
        functionBuffData.SetFunctionBuff(
                new SkillEffect[]
                {
                    new SkillEffect() {skillId = _id + "_" + (int)DeBuffIDEnum.CantBeSilenced,
                    buffTarget = SkillEffect.BuffTargetType.Atker,
                    effectType = SkillEffectType.ImmuneDeBuff,
                    effectInterval = -1,
                    effectTime = -1,
                    buffProbability = 100,
                    FxName = string.Empty,
                    SuperpositionMax =  1
                    } }
            );
        PointerDt pt = new PointerDt(PointerType.Appoint, 10, 100);
        RuneFxData fxData = new RuneFxData("", "Swordman_001_a", "", 0, 0, "attack_1_before");
        // The sibling configs 20000095 and 20000097 to 20000100 pass 2 in this position; this one
        // passes 5.
        _dt = new RuneSkillData(_id, functionBuffData, FunctionType.Function, DamageType.AttackPercent, 1f , 5, pt, fxData);
        _dt.IgnoreInitCd = true;
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
