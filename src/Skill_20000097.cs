/*
 * Configures rune skill 20000097 on top of Skill_20000043 and overrides only InitConfig. It builds
 * the shared cannot-be-silenced immunity buff, fx data and a RuneSkillData, then registers the
 * data and this config object under _id.
 */
using UnityEngine;

public class Skill_20000097 : Skill_20000043
{
    public Skill_20000097()
    {
    }

    public override void InitConfig()
    {
        _id = "20000097";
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
        // Its fx strings set it apart from 20000098 and 20000099; every other argument to
        // RuneSkillData matches those two.
        RuneFxData fxData = new RuneFxData("", "MageMan_attack1_a", "MageMan_attack1_hit", 0, 0, "attack_1");
        _dt = new RuneSkillData(_id, functionBuffData, FunctionType.Function, DamageType.AttackPercent, 1, 2, pt, fxData);
        _dt.IgnoreInitCd = true;
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }


}
