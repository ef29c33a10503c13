/*
 * Builds the sub-skill chain for skill 20000041 and registers its rune data. InitConfig must run
 * before GetFirstSkillBase, because every builder reads _dt for the skill id and the rune effect
 * names. GetFirstSkillBase returns two sub-skills. The opening one plays the configured animation
 * and then "attack_3". The second is handed, through its SkillPerf, an array of 40 timed
 * sub-skills that pair a projectile with a cast effect at 0.1-second steps. Each private builder
 * returns one configured SubSkillBase whose id is the skill id followed by the given index.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;



/// <summary>
/// 怒吼
/// </summary>
public class Skill_20000041 : SkillConfigBase_Abs
{
    /// <summary>
    /// Key under which InitConfig registers this config in both RuneSkillDic and AddConfig.
    /// </summary>
    public const string ID = "20000041";

    public Skill_20000041()
    {
    }

    /// <summary>
    /// Reads _dt throughout, so InitConfig has to have run first. The returned list holds only the
    /// opening sub-skill and the follow-up that carries the projectile volley.
    /// </summary>
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        // These four settings are passed unchanged to every projectile built in the loop below.
        bool _rotateUpdate = false;
        float _tarScale = 2;
        float _tarSpeed = 20;
        float _tarDistance = 100;
        // Id suffix counter for the volley. It starts at 2 because suffixes "0" and "1" are taken
        // by ssb and ssb1. It rises by one per built sub-skill, so the 40 volley entries get
        // suffixes 2 to 41, for example the skill id plus "2" for the first projectile.
        int index = 2;

        List<SubSkillBase> list = new List<SubSkillBase>();
        SubSkillBase ssb = new SubSkillBase();
        // The sub-skill id is the skill id with "0" appended.
        ssb.Init(ctrl, _dt.SkillId, _dt.SkillId + "0");
        // The target kind comes from the rune data, cast to SkillTargetEnum. This same SkillTarget
        // instance is also given to ssb1.
        var skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        ssb.SetSkillTarget(skillTarget);
        // Trigger indices count up from 1 within each sub-skill's array, in declaration order.
        int triggerIdx = 1;
        // The second animation, the 2.1-second timed end and the aim all wait on the "AniEnd"
        // animation event, so they start together when the first animation reports it. Movement
        // holding, the first animation and the effect at the attack position fire at time 0.
        ssb.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_AttackMoveHolding(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), true, true,true),
            new SkillTrigger_PlayAnimation(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),
            new SkillTrigger_PlayAnimation(triggerIdx++, ssb, new SkillTriggerCondition_AnimaFinish(ssb.Ctrl, "AniEnd"), "attack_3"),
            new SkillTrigger_EndTriggerForTime(triggerIdx++, ssb, new SkillTriggerCondition_AnimaFinish(ssb.Ctrl,"AniEnd"),2.1f,true,"walk"),

            new SkillTrigger_AimTarget(triggerIdx++, ssb, new SkillTriggerCondition_AnimaFinish(ssb.Ctrl, "AniEnd"), true, false, 0, true),
            new SkillTrigger_PlayFxAtAtkPos(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), "ScreamingToFuck",0.9f, new Vector3(0, 0, 0), false, true, Vector3.one, false),
        });
        ssb.SkillPerf = new SkillPerf_NextSkill(ssb);

        // Follow-up sub-skill with suffix "1". Its only trigger is a zero-duration timed end that
        // waits on "AniEnd". Its SkillPerf is the holder of the volley.
        SubSkillBase ssb1 = new SubSkillBase();
        ssb1.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        ssb1.SetSkillTarget(skillTarget);
        triggerIdx = 1;
        ssb1.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_EndTriggerForTime(triggerIdx++, ssb1, new SkillTriggerCondition_AnimaFinish(ssb1.Ctrl, "AniEnd"),0),
        });
        ssb1.SkillPerf = new SkillPerf_NextSkill(ssb1);
        // Must stay even: each loop pass fills two slots, arr[i] and arr[i + 1], so an odd count
        // would index past the end of the array. With 40, the loop makes 20 passes.
        int subSkillCount = 40;
        SubSkillBase[] arr = new SubSkillBase[subSkillCount];
        // The delay is shared by each projectile/effect pair and rises 0.1 per pair. Pair 0 starts
        // at 0, pair 1 at 0.1, and the 20th pair at about 1.9 seconds.
        float startTime = 0;
        for (int i = 0; i < subSkillCount; i += 2)
        {
            var b1 = GetAnBulletSSBTime(ctrl, index++, startTime, "CrossMan_attack03_projectile", _rotateUpdate, _tarScale, _tarSpeed, _tarDistance);
            var b2 = GetAnEffectSSBTime(ctrl, index++, startTime, "CrossMan_attack03_cast");
            arr[i] = b1;
            arr[i + 1] = b2;
            startTime += 0.1f;
        }


        // Hands the whole volley to ssb1's SkillPerf. The volley sub-skills are not themselves
        // added to the returned list.
        ssb1.SkillPerf.SetNextSkill(arr);

        list.Add(ssb);
        list.Add(ssb1);
        return list;
    }


    /// <summary>
    /// Builds _dt and registers this config under ID. GetFirstSkillBase depends on the result.
    /// </summary>
    public override void InitConfig()
    {
        this._id = ID;
        var buff = new BuffRuneData();
        // Buff entry on the attacker of type ImmuneDeBuff. Its id is ID, then "_", then the
        // integer value of DeBuffIDEnum.CantBeSilenced. Interval and time are both -1, probability
        // is 100, and at most one stack is allowed.
        var skillEffect = new SkillEffect
        {
            skillId = _id + "_" + (int)DeBuffIDEnum.CantBeSilenced,
            buffTarget = SkillEffect.BuffTargetType.Atker,
            effectType = SkillEffectType.ImmuneDeBuff,
            effectInterval = -1,
            effectTime = -1,
            buffProbability = 100,
            FxName = string.Empty,
            SuperpositionMax = 1
        };
        buff.SetFunctionBuff(new SkillEffect[] { skillEffect });
        var ptd = new PointerDt(PointerType.Appoint, 10, 100);
        // GetFirstSkillBase reads Animation, Hit and SkillTarget back from this object.
        RuneFxData rfd = new RuneFxData("", "", "CrossMan_attack03_hit", 0, 0, "roar", "0|0|0", 0);
        _dt = new RuneSkillData(this._id, buff, FunctionType.Function, DamageType.AttackPercent, 1, 2, ptd, rfd);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(this._id, _dt);
        ParseSkillTxt.Instance.AddConfig(this._id, this);
    }

    /// <summary>
    /// Event-driven variant: the effect waits for the named animation event instead of a delay. The
    /// end trigger waits for "EndAttack".
    /// </summary>
    private SubSkillBase GetAnEffectSSB(CharacterBaseCtrl ctrl, int index, string aniFinishName, string effectName)
    {
        SubSkillBase ssb = new SubSkillBase();
        ssb.Init(ctrl, _dt.SkillId, _dt.SkillId + index);
        ssb.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        int triggerIdx = 1;
        ssb.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_PlayFxAtAtkPos(triggerIdx++, ssb, new SkillTriggerCondition_AnimaFinish(ssb.Ctrl, aniFinishName), effectName, 1f, new Vector3(0, 1, 0), false, true, Vector3.one, true),
            new SkillTrigger_EndTriggerForAni(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), "EndAttack", true),
        });
        ssb.SkillPerf = new SkillPerf_NextSkill(ssb);
        return ssb;
    }

    /// <summary>
    /// Event-driven projectile. The effect and the line flight both wait on aniFinishName.
    /// bulletEuler becomes the first vector of the SkillTarget.
    /// </summary>
    private SubSkillBase GetAnBulletSSB(CharacterBaseCtrl ctrl, int index, Vector3 bulletEuler, string aniFinishName, string effectName, bool _rotateUpdate, float _tarScale, float _tarSpeed, float _tarDistance)
    {
        SubSkillBase ssb = new SubSkillBase();
        ssb.Init(ctrl, _dt.SkillId, _dt.SkillId + index);
        ssb.SetSkillTarget(new SkillTarget(bulletEuler, Vector3.zero, "0", SkillTargetEnum.Enemy));
        int triggerIdx = 1;
        ssb.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_PlayFx(triggerIdx++, ssb, new SkillTriggerCondition_AnimaFinish(ssb.Ctrl, aniFinishName), effectName, "0|0|0", false, 2, _tarScale, 0, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_EndTriggerForAni(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), "EndAttack", false),
            new SkillTrigger_Fly(triggerIdx++, ssb, new SkillTriggerCondition_AnimaFinish(ssb.Ctrl, aniFinishName), FlyType.Line, new FlyAction.FlyParam(_tarSpeed, _tarDistance), 0, true, false),
            new SkillTrigger_CheckCollider(triggerIdx++, ssb, new SkillTriggerCondition_Broadcast(ssb.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, SkillTargetEnum.Enemy),
            new SkillTrigger_Hit(triggerIdx++, ssb, new SkillTriggerCondition_Broadcast(ssb.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot),
        });
        // Collider check and hit above both listen on this sub-skill's own Notify, so each
        // projectile reports its hits separately from the others.
        ssb.SkillPerf = new SkillPerf_NextSkill(ssb);
        return ssb;
    }

    /// <summary>
    /// Timed cast effect. The effect and its 0.1-second end both wait for delayTime, so it starts
    /// in step with the projectile built with the same delay in the loop.
    /// </summary>
    private SubSkillBase GetAnEffectSSBTime(CharacterBaseCtrl ctrl, int index, float delayTime, string effectName)
    {
        SubSkillBase ssb = new SubSkillBase();
        ssb.Init(ctrl, _dt.SkillId, _dt.SkillId + index);
        ssb.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        int triggerIdx = 1;
        ssb.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_PlayFxAtAtkPos(triggerIdx++, ssb, new SkillTriggerCondition_Time(delayTime), effectName, 0.9f, new Vector3(0, 1, 0), false, true, Vector3.one, true),
            new SkillTrigger_EndTriggerForTime(triggerIdx++, ssb, new SkillTriggerCondition_Time(delayTime), 0.1f, true, ""),
        });
        ssb.SkillPerf = new SkillPerf_NextSkill(ssb);
        return ssb;
    }

    /// <summary>
    /// Timed projectile. The effect, the 0.1-second end timer and the flight from the bullet point
    /// all start at startTime. The loop's 0.1 increments therefore stagger the 20 shots.
    /// </summary>
    private SubSkillBase GetAnBulletSSBTime(CharacterBaseCtrl ctrl, int index, float startTime, string effectName, bool _rotateUpdate, float _tarScale, float _tarSpeed, float _tarDistance)
    {
        SubSkillBase ssb = new SubSkillBase();
        ssb.Init(ctrl, _dt.SkillId, _dt.SkillId + index);
        ssb.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        int triggerIdx = 1;
        ssb.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_PlayFx(triggerIdx++, ssb, new SkillTriggerCondition_Time(startTime), effectName, "0|0|0", false, 2, _tarScale, 0, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_EndTriggerForTime(triggerIdx++, ssb, new SkillTriggerCondition_Time(startTime), 0.1f, false, ""),
            new SkillTrigger_FlyFromBulletPoint(triggerIdx++, ssb, new SkillTriggerCondition_Time(startTime), FlyType.Line, new FlyAction.FlyParam(_tarSpeed, _tarDistance), 0),
            new SkillTrigger_CheckCollider(triggerIdx++, ssb, new SkillTriggerCondition_Broadcast(ssb.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, SkillTargetEnum.Enemy),
            new SkillTrigger_Hit(triggerIdx++, ssb, new SkillTriggerCondition_Broadcast(ssb.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot),
        });
        // Collider check and hit listen on this sub-skill's own Notify, so each volley shot
        // handles its own contacts.
        ssb.SkillPerf = new SkillPerf_NextSkill(ssb);
        return ssb;
    }
}
