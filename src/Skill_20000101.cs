/*
 * Builds a skill from two chained sub-skills followed by a volley of projectiles. ssb1 runs the
 * opening triggers and hands on to ssb2. ssb2 ends on the "AniEnd" event and then releases forty
 * sub-skills, built as twenty pairs of a straight-line projectile and a cast effect, each pair
 * starting 0.1 later than the one before. InitConfig must run before GetFirstSkillBase, because
 * every builder here reads _dt for the skill id, the target kind, the animation and the hit
 * effect.
 */
using SkillTrigger;
using UnityEngine;
using System.Collections.Generic;

public class Skill_20000101 : SkillConfigBase_Abs
{
    public Skill_20000101() {}
    /// <summary>
    /// Returns only ssb1 and ssb2, in that order; the forty projectile and effect sub-skills are
    /// not in the list and are reached only through ssb2's SkillPerf.
    /// </summary>
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        bool _rotateUpdate = false; //方向固定不跟随角色旋转
        // Scale, speed and distance are handed to every projectile built below: the scale goes to
        // its PlayFx trigger, and speed and distance go into its FlyParam.
        float _tarScale = 2;
        float _tarSpeed = 20f;
        float _tarDistance = 100f;

        // Suffixes "0" and "1" belong to ssb1 and ssb2, so the generated sub-skills start at 2.
        // Each builder call takes one index, so the forty sub-skills get suffixes 2 through 41.
        int effIndex = 2;

        List<SubSkillBase> result = new List<SubSkillBase>();
        
        SubSkillBase ssb1 = new SubSkillBase();
        // The sub-skill id is the skill id with a suffix appended as text, here "20000101"
        // followed by "0".
        ssb1.Init(ctrl, _dt.SkillId, _dt.SkillId + "0");
        // The target kind is cast from the rune fx data set in InitConfig. This same SkillTarget
        // object is reused by ssb2.
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)(_dt.RuneFxData.SkillTarget));
        ssb1.SetSkillTarget(skillTarget);//设置目标

        // Post-increment numbers the six triggers 1 to 6; ssb2 restarts the count at 1.
        int triggerIndex = 1;
        // Three triggers have a time-0 condition: the movement hold, the configured animation and
        // the effect at the attack position. The other three wait for the "AniEnd" event: they
        // play "attack_3", end the sub-skill with 2.1 and "walk" as arguments, and aim at the
        // target.
        ssb1.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(triggerIndex++, ssb1, new SkillTriggerCondition_Time(0), true, true,true),
            new SkillTrigger_PlayAnimation(triggerIndex++, ssb1, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),
            new SkillTrigger_PlayAnimation(triggerIndex++, ssb1, new SkillTriggerCondition_AnimaFinish(ssb1.Ctrl, "AniEnd"), "attack_3"),
            new SkillTrigger_EndTriggerForTime(triggerIndex++, ssb1, new SkillTriggerCondition_AnimaFinish(ssb1.Ctrl, "AniEnd"),2.1f, true, "walk"),
            new SkillTrigger_AimTarget(triggerIndex++, ssb1, new SkillTriggerCondition_AnimaFinish(ssb1.Ctrl, "AniEnd"),true,false,0f,true),
            new SkillTrigger_PlayFxAtAtkPos(triggerIndex++,ssb1,new SkillTriggerCondition_Time(0), "ScreamingToFuck", 0.9f, new Vector3(0,0,0),false, true,Vector3.one,false),
        });
        //***********下一子技能***************
        ssb1.SkillPerf = new SkillPerf_NextSkill(ssb1);

        // ssb2 carries no effect of its own. Its single trigger ends it on the "AniEnd" event with
        // a time of 0, and its perf then carries the projectile array.
        SubSkillBase ssb2 = new SubSkillBase();
        ssb2.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");

        ssb2.SetSkillTarget(skillTarget);
        triggerIndex = 1;
        ssb2.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_EndTriggerForTime(triggerIndex++,ssb2,new SkillTriggerCondition_AnimaFinish(ssb2.Ctrl, "AniEnd"),0),
        });
        // The perf must be a SkillPerf_NextSkill and be assigned before SetNextSkill is called on
        // it below.
        ssb2.SkillPerf = new SkillPerf_NextSkill(ssb2);
        // Bullets fill even slots and cast effects fill odd slots, so the count must be even. With
        // 40, the loop runs 20 times.
        int subSkillCount = 40;
        SubSkillBase[] bulletSkills  = new SubSkillBase[subSkillCount];
        // Each pair's time condition is startTime: pair 0 at 0, pair 1 at 0.1, and pair 19 at
        // about 1.9. The value comes from repeated float addition, so it carries rounding.
        float startTime = 0;
        for (int i = 0; i < subSkillCount; i=i+2)
        {
            // Both builders consume effIndex, so the bullet of pair k gets suffix 2+2k and its
            // effect gets 3+2k.
            SubSkillBase bulletSs = GetAnBulletSSBTime(ctrl,effIndex++, startTime,"CrossMan_attack03_projectile_a",_rotateUpdate, _tarScale,_tarSpeed,_tarDistance);
            SubSkillBase effectSs = GetAnEffectSSBTime(ctrl, effIndex++, startTime,"CrossMan_attack03_cast_a");
            bulletSkills[i] = bulletSs;
            bulletSkills[i+1] = effectSs;
            startTime = startTime + 0.1f;
        }
        // The whole array is attached to ssb2's perf, and each sub-skill's own time condition then
        // staggers when it plays.
        ssb2.SkillPerf.SetNextSkill(bulletSkills);

        result.Add(ssb1);
        result.Add(ssb2);
        return result;
    }

    /// <summary>
    /// Sets _id and _dt, which every builder reads, then registers the data in RuneSkillDic and
    /// this config through AddConfig, both under the same id.
    /// </summary>
    public override void InitConfig()
    {
        _id = "20000101";
        BuffRuneData funcData = new BuffRuneData();
        funcData.SetFunctionBuff(new SkillEffect[] {
            new SkillEffect
            {
                // The buff id is the skill id plus "_23", giving "20000101_23". It targets the
                // attacker with ImmuneDeBuff.
                skillId = _id + "_" + "23", buffTarget = SkillEffect.BuffTargetType.Atker, effectType = SkillEffectType.ImmuneDeBuff, effectInterval = -1, effectTime = -1,
                buffProbability = 100, FxName = string.Empty, SuperpositionMax = 1
            }
        });

        PointerDt skillPointerDt = new PointerDt(PointerType.Appoint, 10, 100);

        RuneFxData _fxData = new RuneFxData("", "", "CrossMan_attack03_hit", 0,0, "roar", "0|0|0");

        _dt = new RuneSkillData(_id, funcData, FunctionType.Function, DamageType.AttackPercent, 1, 2, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        // Registration happens last, after _dt is fully set, including IgnoreInitCd.
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }

    private SubSkillBase GetAnEffectSSB(CharacterBaseCtrl ctrl,int index, string aniFinishName, string effectName)
    {
        SubSkillBase effectSs = new SubSkillBase();
        effectSs.Init(ctrl, _dt.SkillId, _dt.SkillId + index);
        effectSs.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        int triggerIdx = 1;
        effectSs.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_PlayFxAtAtkPos(triggerIdx++, effectSs, new SkillTriggerCondition_AnimaFinish(effectSs.Ctrl, aniFinishName), effectName, 1f, new Vector3(0,1,0)),
            new SkillTrigger_EndTriggerForAni(triggerIdx++, effectSs, new SkillTriggerCondition_Time(0),"EndAttack",true),
        });
        effectSs.SkillPerf = new SkillPerf_NextSkill(effectSs);
        return  effectSs;
    }

    /// <summary>
    /// Variant of the bullet builder: its flight, effect and hit are gated on the animation event
    /// aniFinishName rather than on a time, and it takes an initial euler rotation for the target.
    /// </summary>
    private SubSkillBase GetAnBulletSSB(CharacterBaseCtrl ctrl,int index, Vector3 bulletEuler, string aniFinishName, string effectName,bool _rotateUpdate,float _tarScale,float _tarSpeed,float _tarDistance)
    {
        SubSkillBase bulletSs = new SubSkillBase();
        bulletSs.Init(ctrl, _dt.SkillId, _dt.SkillId + index);

        bulletSs.SetSkillTarget(new SkillTarget(bulletEuler, Vector3.zero, "0", SkillTargetEnum.Enemy));

        int triggerIdx = 1;
        bulletSs.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_PlayFx(triggerIdx++, bulletSs, new SkillTriggerCondition_AnimaFinish(bulletSs.Ctrl, aniFinishName), effectName, "0|0|0", false, 2f, _tarScale, 0, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_EndTriggerForAni(triggerIdx++,bulletSs,new SkillTriggerCondition_Time(0),"EndAttack",false),
            new SkillTrigger_Fly(triggerIdx++, bulletSs, new SkillTriggerCondition_AnimaFinish(bulletSs.Ctrl, aniFinishName), FlyType.Line, new FlyAction.FlyParam(_tarSpeed, _tarDistance), 0f, true,false),
            new SkillTrigger_CheckCollider(triggerIdx++, bulletSs, new SkillTriggerCondition_Broadcast(bulletSs.Notify), SkillCollider.OnTriggerType.EnterAndStay,new int[]{(int)CampEnum.Monster, (int)CampEnum.Boss, (int)CampEnum.Biology },SkillTargetEnum.Enemy, 999,0,false),
            new SkillTrigger_Hit(triggerIdx++, bulletSs, new SkillTriggerCondition_Broadcast(bulletSs.Notify), DamageType.AttackPercent, 1f, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot),
        });
        bulletSs.SkillPerf = new SkillPerf_NextSkill(bulletSs);
        return bulletSs;
    }
    
    
    /// <summary>
    /// Builds one cast-effect sub-skill. Its effect at the attack position, raised by 1 on y, and
    /// its 0.1 end trigger share the same delay, so a delay of 0.3 starts both at 0.3.
    /// </summary>
    private SubSkillBase GetAnEffectSSBTime(CharacterBaseCtrl ctrl,int index, float deleyTime, string effectName)
    {
        SubSkillBase effectSs = new SubSkillBase();
        effectSs.Init(ctrl, _dt.SkillId, _dt.SkillId + index);
        effectSs.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        int triggerIdx = 1;
        effectSs.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_PlayFxAtAtkPos(triggerIdx++, effectSs, new SkillTriggerCondition_Time(deleyTime), effectName, 0.9f, new Vector3(0,1,0)),
            new SkillTrigger_EndTriggerForTime(triggerIdx++, effectSs, new SkillTriggerCondition_Time(deleyTime),0.1f)
        });
        effectSs.SkillPerf = new SkillPerf_NextSkill(effectSs);
        return  effectSs;
    }

    /// <summary>
    /// Builds one projectile sub-skill. At startTime it spawns the effect, runs a 0.1 end trigger
    /// and launches a line flight from the bullet point with the given speed and distance. The
    /// collider check and the hit fire on broadcasts from bulletSs.Notify rather than on time, and
    /// the check is limited to the Monster, Boss and Biology camps.
    /// </summary>
    private SubSkillBase GetAnBulletSSBTime(CharacterBaseCtrl ctrl,int index, float startTime, string effectName,bool _rotateUpdate,float _tarScale,float _tarSpeed,float _tarDistance)
    {
        SubSkillBase bulletSs = new SubSkillBase();
        bulletSs.Init(ctrl, _dt.SkillId, _dt.SkillId + index);

        bulletSs.SetSkillTarget(new SkillTarget( Vector3.zero,Vector3.zero, "0", SkillTargetEnum.Enemy));

        int triggerIdx = 1;
        bulletSs.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_PlayFx(triggerIdx++, bulletSs, new SkillTriggerCondition_Time(startTime), effectName, "0|0|0", false, 2f, _tarScale, 0, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_EndTriggerForTime(triggerIdx++,bulletSs,new SkillTriggerCondition_Time(startTime),0.1f, false, ""),
            new SkillTrigger_FlyFromBulletPoint(triggerIdx++, bulletSs, new SkillTriggerCondition_Time(startTime), FlyType.Line, new FlyAction.FlyParam(_tarSpeed, _tarDistance), 0f),
            new SkillTrigger_CheckCollider(triggerIdx++, bulletSs, new SkillTriggerCondition_Broadcast(bulletSs.Notify), SkillCollider.OnTriggerType.EnterAndStay,new int[]{(int)CampEnum.Monster, (int)CampEnum.Boss, (int)CampEnum.Biology },SkillTargetEnum.Enemy, 999,0,false),
            new SkillTrigger_Hit(triggerIdx++, bulletSs, new SkillTriggerCondition_Broadcast(bulletSs.Notify), DamageType.AttackPercent, 1f, 999, _dt.RuneFxData.Hit, new SkillEffect[0],"",BodyBips.BodySurroundRoot),
        });
        bulletSs.SkillPerf = new SkillPerf_NextSkill(bulletSs);
        return bulletSs;
    }
}
