/*
 * Configures a melee basic attack that takes everything except InitConfig from Skill_20000068. It
 * supplies an attacker ImmuneDeBuff buff with id "20000104_23", an Appoint pointer and fx data
 * with "KingMan_attack3_a" and "attack_2". It then registers the data and this config under
 * "20000104".
 */
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 护盾人近战普通攻击
/// </summary>
public class Skill_20000104 : Skill_20000068
{
    public Skill_20000104()
    { }

    public override void InitConfig()
    {
        _id = "20000104";
        BuffRuneData funcData = new BuffRuneData();
        funcData.SetFunctionBuff(new SkillEffect[] {
            new SkillEffect
            {
                skillId = _id + "_" + "23", buffTarget = SkillEffect.BuffTargetType.Atker, effectType = SkillEffectType.ImmuneDeBuff, effectInterval = -1, effectTime = -1,
                buffProbability = 100, FxName = string.Empty, SuperpositionMax = 1
            }
        });
        PointerDt skillPointerDt = new PointerDt(PointerType.Appoint, 10, 60);

        RuneFxData _fxData = new RuneFxData("", "KingMan_attack3_a", "", 0,0, "attack_2", "0|0|0",0, 0.7f);

        // _dt must be assigned before registration, since RuneSkillDic stores this instance.
        _dt = new RuneSkillData(_id, funcData, FunctionType.Function, DamageType.AttackPercent, 1, 8, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
