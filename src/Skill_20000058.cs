/*
 * Configures a single-stage rune skill that plays a cast sound and effects, sends a projectile in
 * a straight line, and damages what it touches while freezing it and applying damage over time.
 * InitConfig builds the RuneSkillData in _dt and registers both the data and this config with
 * ParseSkillTxt. GetFirstSkillBase later reads _dt, so it relies on InitConfig having run first.
 * The sound and effects start on timers, while the fly, collider and hit triggers wait on the
 * sub-skill's Notify broadcast.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

public class Skill_20000058:SkillConfigBase_Abs
{
    public const string ID = "20000058";
    public Skill_20000058()
    {
    }

    /// <summary>
    /// Builds one sub-skill keyed as the skill id plus "1" and returns it as the only entry in the
    /// list.
    /// </summary>
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var bases = new List<SubSkillBase>();

        SubSkillBase sub = new SubSkillBase();
        sub.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget,false);
        sub.SetSkillTarget(target);
        // The sound trigger takes id 1 because id++ yields the old value and leaves id at 2. Each
        // later ++id increments first, so the other triggers get 3, 4, 5, 6 and 7.
        int id = 1;

        // The flight distance is fixed at 14 here rather than read from _dt, and the collider
        // checks only layers 12, 19 and 20.
        sub.SetTriggers(
            new SkillTrigger_PlaySound(id++, sub, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound),
            new SkillTrigger_PlayFx(++id, sub, new SkillTriggerCondition_Time(0.2f), _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, followAtkPos: false, fxScale: _dt.RuneFxData.FxScale),
            new SkillTrigger_PlayFxAtAtkPos(++id, sub, new SkillTriggerCondition_Time(0.2f), "109046"),
            new SkillTrigger_Fly(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), FlyType.Line, new FlyAction.FlyParam(_dt.Speed, 14)),
            new SkillTrigger_CheckCollider(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 0.2f, 0f, false),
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
        // Both effects land on the attacked unit at probability 100 and last 2 seconds. The second
        // ticks every 0.25 seconds, so 2 / 0.25 gives 8 intervals of 0.4 attack-percent damage.
        skillBuff.SetDamageBuff(new SkillEffect
        {
            buffTarget = SkillEffect.BuffTargetType.Beattacker,
            effectType = SkillEffectType.Freeze,
            effectTime = 2f,
            effectInterval = -1f,
            buffProbability = 100,
            SuperpositionMax = 1,
            FxName = string.Empty,
        }, new SkillEffect
        {
            skillId = ID,
            buffTarget = SkillEffect.BuffTargetType.Beattacker,
            buffProbability = 100,
            damageType = DamageType.AttackPercent,
            effectType = SkillEffectType.Dot,
            effectValue = 0.4f,
            effectTime = 2f,
            effectInterval = 0.25f,
            FxName = "109005",
            SuperpositionMax = 1,
        }
        );

        //pointer
        PointerDt pointer = new PointerDt(PointerType.Fly, 13.5f, 999);
        RuneFxData runeFxDt = new RuneFxData("", "109046_Collider", "BlueHit_002", 0, 0, "Skill2_Cast");
        runeFxDt.HitCount = 999;
        _dt = new RuneSkillData(_id, skillBuff, FunctionType.Damage, DamageType.AttackPercent, 6, 15, pointer, runeFxDt);
        _dt.SetCameraShake(GameCamera.SkillShakeType.Hit, 0f, 0.3f, 0.2f);
        _dt.IgnoreInitCd = true;
        // The data goes into RuneSkillDic before the config is registered, both under the same id.
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
