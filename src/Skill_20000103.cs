/*
 * Configures a basic attack that takes everything except InitConfig from Skill_20000050. It
 * supplies an attacker ImmuneDeBuff buff with id "20000103_23", an Appoint pointer and rune fx
 * data carrying "KingMan_attack1_a" and "attack_1". It then registers the data and this config
 * under "20000103".
 */
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 护盾人 普通攻击
/// </summary>
public class Skill_20000103 : Skill_20000050
{
    public Skill_20000103()
    {
    }

    public override void InitConfig()
    {
        _id = "20000103";
        BuffRuneData funcData = new BuffRuneData();
        funcData.SetFunctionBuff(new SkillEffect[] {
            new SkillEffect
            {
                skillId = _id + "_" + "23", buffTarget = SkillEffect.BuffTargetType.Atker, effectType = SkillEffectType.ImmuneDeBuff, effectInterval = -1, effectTime = -1,
                buffProbability = 100, FxName = string.Empty, SuperpositionMax = 1
            }
        });
        PointerDt skillPointerDt = new PointerDt(PointerType.Appoint, 10, 100);

        RuneFxData _fxData = new RuneFxData("", "KingMan_attack1_a", "", 0,0, "attack_1", "0|0|0",0, 1f);

        // The data is built from funcData, the pointer and the fx data created just above, so they
        // must exist before this call.
        _dt = new RuneSkillData(_id, funcData, FunctionType.Function, DamageType.AttackPercent, 1, 3, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
