/*
 * Keeps the skill building inherited from Skill_20000047 and supplies a function-type
 * configuration. Its single buff makes the attacker immune to debuffs, and it is registered with
 * the ParseSkillTxt singleton.
 */
using UnityEngine;

/// <summary>_20000091 怪盗大乔</summary>
public class Skill_20000091 : Skill_20000047
{
    public Skill_20000091()
    {
    }

    /// <summary>初始化技能配置</summary>
    public override void InitConfig()
    {
        _id = "20000091";

        BuffRuneData buffRuneData = new BuffRuneData();
        // The buff id is the skill id, an underscore and the integer value of ImmuneDeBuff. Effect
        // time and interval of -1, a probability of 100 and a stack cap of 1 are passed as given.
        buffRuneData.SetFunctionBuff(new SkillEffect[] {
            new SkillEffect(){skillId=$"{_id}_{(int)SkillEffectType.ImmuneDeBuff}", buffTarget=SkillEffect.BuffTargetType.Atker, effectType=SkillEffectType.ImmuneDeBuff,effectInterval = -1,effectTime = -1, buffProbability=100,FxName=string.Empty,SuperpositionMax = 1},

        });
        // Appointed-target pointer with attack range 10 and a positional 100, with a 5-second
        // cooldown below.
        PointerDt pointerDt = new PointerDt(PointerType.Appoint, atkRange: 10f,100);
        RuneFxData fxData = new RuneFxData("", "GruntMan_attack1_a", "", 0f, 0f, "attack_1", "0|0|0");
        _dt = new RuneSkillData(_id, buffRuneData, FunctionType.Function, DamageType.AttackPercent, 1.0f, cdTime: 5, pointerDt, fxData);
        _dt.IgnoreInitCd = true;
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.AddConfig(_id, this);
    }
}
