/*
 * Configures rune skill 20000099 on top of Skill_20000045 and overrides only InitConfig. It builds
 * the shared cannot-be-silenced immunity buff, fx data and a RuneSkillData, then registers the
 * data and this config object under _id.
 */
using UnityEngine;

public class Skill_20000099 : Skill_20000045
{
    public Skill_20000099()
    {
    }

    public override void InitConfig()
    {
        _id = "20000099";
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
        // Apart from these fx strings, every argument to RuneSkillData matches 20000097 and
        // 20000098.
        RuneFxData fxData = new RuneFxData("", "MageMan_attack3_a", "", 0, 0, "roar");
        _dt = new RuneSkillData(_id, functionBuffData, FunctionType.Function, DamageType.AttackPercent, 1, 2, pt, fxData);
        _dt.IgnoreInitCd = true;
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);


        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }


}
