/*
 * Configures a rune skill that places an area effect, damages units entering or staying in its
 * collider, and imprisons and poisons them for 3 seconds. InitConfig builds and registers _dt, and
 * GetFirstSkillBase turns it into a single sub-skill. Unlike the projectile skills, no fly trigger
 * sits between the effect and the collider check.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 技能：效果
/// </summary>
public class Skill_20000060 : SkillConfigBase_Abs
{
    public const string ID = "20000060";

    public Skill_20000060()
    {
    }

    public override void InitConfig()
    {
        _id = ID;
        var skillBuff = new BuffRuneData();
        // The imprison effect shows effect 109050 for 3 seconds. The poison ticks 0.7
        // attack-percent every 0.25 seconds, which over 3 seconds is 12 intervals.
        skillBuff.SetDamageBuff(new SkillEffect
        {
            buffTarget = SkillEffect.BuffTargetType.Beattacker,
            effectType = SkillEffectType.Imprison,
            effectTime = 3f,
            effectInterval = -1f,
            buffProbability = 100,
            SuperpositionMax = 1,
            FxName = "109050"
        }, new SkillEffect
        {
            skillId = ID,
            buffTarget = SkillEffect.BuffTargetType.Beattacker,
            effectType = SkillEffectType.PoisonDot,
            effectTime = 3f,
            effectInterval = 0.25f,
            buffProbability = 100,
            damageType = DamageType.AttackPercent,
            SuperpositionMax = 1,
            effectValue = 0.7f,
        }
        );
        //pointer
        PointerDt pointer = new PointerDt(PointerType.TargetArea, 20, 999);
        RuneFxData runeFxDt = new RuneFxData("", "109050_a", "", 0, 0, "", "0|1|0");
        runeFxDt.HitCount = 999;
        // The PointerType.TargetArea pointer from above is stored in _dt along with the effect
        // data.
        _dt = new RuneSkillData(_id, skillBuff, FunctionType.Damage, DamageType.AttackPercent, 0, 10, pointer, runeFxDt);
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var bases = new List<SubSkillBase>();

        SubSkillBase sub = new SubSkillBase();
        sub.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        sub.SetSkillTarget(target);
        // Ids run 1, 3, 4, 5: id++ gives 1 and leaves id at 2, then each ++id increments first.
        int id = 1;

        // Sound and effect both wait FxDelay, while the collider and hit wait on Notify. The hit
        // passes _dt.BuffList, which carries the imprison and poison effects from InitConfig.
        sub.SetTriggers(
            new SkillTrigger_PlaySound(id++, sub, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound),
            new SkillTrigger_PlayFx(++id, sub, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, scaleAddPercent: 1, fxScale: _dt.RuneFxData.FxScale),
            new SkillTrigger_CheckCollider(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget),
            new SkillTrigger_Hit(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot)
        );
        sub.SkillPerf = new SkillPerfBase(sub);

        bases.Add(sub);

        return bases;
    }
}
