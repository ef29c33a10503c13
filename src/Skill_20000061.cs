/*
 * Configures a rune skill that, after its cast sound and effect, aims at all units and hits each
 * one, turning it into a chicken and applying fear for 3 seconds. GetFirstSkillBase builds one
 * sub-skill from the _dt that InitConfig registers. The AimAll trigger takes the place of a
 * collider check, so targets come from it rather than from contact.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 技能：伤害
/// 特效在技能释放后一定 范围内剩余的所有怪物。全部变成小鸡。
/// </summary>
public class Skill_20000061 : SkillConfigBase_Abs
{
    public const string ID = "20000061";

    public Skill_20000061()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var bases = new List<SubSkillBase>();

        SubSkillBase sub = new SubSkillBase();
        sub.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        sub.SetSkillTarget(target);
        // Every call here uses ++id, so from a start of 1 the ids are 2, 3, 4 and 5.
        int id = 1;

        sub.SetTriggers(
            new SkillTrigger_PlaySound(++id, sub, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound),
            new SkillTrigger_PlayFx(++id, sub, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, scaleAddPercent: 1, fxScale: _dt.RuneFxData.FxScale),
            new SkillTrigger_AimAll(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify)),
            new SkillTrigger_Hit(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot)
        );
        sub.SkillPerf = new SkillPerfBase(sub);

        bases.Add(sub);

        return bases;
    }

    public override void InitConfig()
    {
        _id = ID;
        var skillBuff = new BuffRuneData();
        // The chicken effect uses interval -1, while the fear effect ticks every 0.0001 seconds.
        // Both last 3 seconds at probability 100.
        skillBuff.SetDamageBuff(new SkillEffect
        {
            buffTarget = SkillEffect.BuffTargetType.Beattacker,
            effectType = SkillEffectType.BecomeChicken,
            effectTime = 3,
            effectInterval = -1,
            buffProbability = 100,
            SuperpositionMax = 1,
        }, new SkillEffect
        {
            buffTarget = SkillEffect.BuffTargetType.Beattacker,
            effectType = SkillEffectType.Fear,
            effectTime = 3,
            effectInterval = 0.0001f,
            buffProbability = 100,
            SuperpositionMax = 1,
        }
        );
        //pointer
        PointerDt pointer = new PointerDt(PointerType.SelfArea, 2, 50); //dis 这个为选择单位范围
        RuneFxData runeFxDt = new RuneFxData("", "109049_2", "", 0, 0, "Skill2_Cast", "0|0|0", 0, 2.5f);
        runeFxDt.HitCount = 999;
        _dt = new RuneSkillData(_id, skillBuff, FunctionType.Damage, DamageType.AttackPercent, 0, 15, pointer, runeFxDt);
        // IgnoreInitCd is set on _dt after construction and before it is added to RuneSkillDic.
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
