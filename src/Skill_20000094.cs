/*
 * Chains two sprints built by the inherited Sprint helper. The first sprint's performance names
 * the second as its next skill, Stun is called with the second, and only the first is returned.
 * InitConfig gives the attacker a fixed speed-up of 5 and debuff immunity, both with a time and
 * interval of -1, and registers the data with a one-second cooldown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>_20000094 角斗士（终邪）</summary>
public class Skill_20000094 : Skill_20000037
{
    public Skill_20000094()
    {
    }
    
    override public List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();
        SubSkillBase sprint1 = Sprint(ctrl,1);
        SubSkillBase sprint2 = Sprint(ctrl,2);
        // This link has to be made before returning, because sprint2 is left out of the returned
        // list and is reached only through sprint1.
        sprint1.SkillPerf.SetNextSkill(new SubSkillBase[]{sprint2});
        Stun(ctrl, sprint2);
        list.Add(sprint1);
        return list;
    }
    
    /// <summary>初始化技能配置</summary>
    public override void InitConfig()
    {
        _id = "20000094";

        BuffRuneData buffRuneData = new BuffRuneData();
        // The two buff ids differ only by their enum's integer suffix after the skill id and
        // underscore, so each effect type gets its own id, each with a stack cap of 1.
        buffRuneData.SetFunctionBuff(new SkillEffect[] { new SkillEffect(){skillId=$"{_id}_{(int)SkillEffectType.SpeedUp}", buffTarget=SkillEffect.BuffTargetType.Atker, effectType=SkillEffectType.SpeedUp, effectTime = -1,effectInterval = -1,effectDis=0, damageType=DamageType.Fixed, effectValue = 5, buffProbability=100,FxName=string.Empty,SuperpositionMax = 1},
            new SkillEffect(){skillId=$"{_id}_{(int)SkillEffectType.ImmuneDeBuff}", buffTarget=SkillEffect.BuffTargetType.Atker, effectType=SkillEffectType.ImmuneDeBuff,effectInterval = -1,effectTime = -1, buffProbability=100,FxName=string.Empty,SuperpositionMax = 1},

        });
        // Appointed-target pointer with attack range 10 and a positional 100.
        PointerDt pointerDt = new PointerDt(PointerType.Appoint, atkRange: 10f,100);
        RuneFxData fxData = new RuneFxData("", "Swordman_003_a", "", 0f, 0f, "charge_run", "0|0|0");
        _dt = new RuneSkillData(_id, buffRuneData, FunctionType.Function, DamageType.AttackPercent, 1.0f, cdTime: 1, pointerDt, fxData);
        _dt.IgnoreInitCd = true;
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.AddConfig(_id, this);
    }
}
