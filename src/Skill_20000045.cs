/*
 * Builds a skill as a list of sub-skills: one opening sub-skill followed by fifty projectile
 * sub-skills with staggered start times. The opening sub-skill holds attack movement, plays the
 * configured animation and an effect at the attack position, then switches to idle and moves by
 * the configured distance. Each projectile sub-skill plays its effect, flies in a straight line
 * from the bullet point, and applies hits through collider and hit triggers that fire on its
 * Notify broadcast. InitConfig creates _dt and registers it with ParseSkillTxt. It must run before
 * GetFirstSkillBase, which reads _dt throughout.
 */
using System.Collections.Generic;
using SkillTrigger;

/// <summary>
///chain bullet
/// </summary>
public class Skill_20000045 : SkillConfigBase_Abs
{
    public const string ID = "20000045";

    public Skill_20000045()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        // Projectile settings passed unchanged to every bullet: no rotation update, unit scale,
        // speed 15 and distance 60 for the straight-line flight parameters.
        bool rotateUpdate = false;
        float tarScale = 1f;
        float tarSpeed = 15f;
        float tarDistance = 60f;
        // Running index appended to the skill ID to name each bullet sub-skill, so the fifty
        // bullets get suffixes 2 through 51 while the opening sub-skill uses suffix "0".
        int index = 2;
        List<SubSkillBase> list = new List<SubSkillBase>();
        SubSkillBase item = new SubSkillBase();
        item.Init(ctrl, this._dt.SkillId, this._dt.SkillId + "0");
        SkillTarget atkTar = new SkillTarget(UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, "0",
            (SkillTargetEnum) this._dt.RuneFxData.SkillTarget, false);
        item.SetSkillTarget(atkTar);
        // Trigger ids are assigned from 1 upward in array order through the post-increment.
        int i = 1;
        // The idle animation and the move both wait on the same "AniEnd" animation event, so they
        // start together once the configured animation reaches it; the other three triggers start
        // at time 0.
        item.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(i++, item, new SkillTriggerCondition_Time(0f), false, true, true),
            new SkillTrigger_PlayAnimation(i++, item, new SkillTriggerCondition_Time(0f),
                this._dt.RuneFxData.Animation),
            new SkillTrigger_PlayAnimation(i++, item,
                new SkillTriggerCondition_AnimaFinish(item.Ctrl, "AniEnd"), "idle"),
            new SkillTrigger_MoveAndRotate(i++, item,
                new SkillTriggerCondition_AnimaFinish(item.Ctrl, "AniEnd"), 0f, this._dt.Distance, 0.0f),
            new SkillTrigger_PlayFxAtAtkPos(i++, item, new SkillTriggerCondition_Time(0f),
                "ScreamingToFuck", 0.9f, new UnityEngine.Vector3(0f, 0f, 0f), false, true, UnityEngine.Vector3.one, false),
        });
        item.SkillPerf = new SkillPerf_NextSkill(item);
        list.Add(item);
        // Bullet j starts at time 1.5 + 0.12 × j, so the first starts at 1.5 and the fiftieth (j =
        // 49) at about 7.38.
        int bulletNum = 50;
        float delayTime = 1.5f;
        for (int j = 0; j < bulletNum; j++)
        {
            SubSkillBase bullet =
                GetAnBulletSSBTime(ctrl, index++, delayTime, this._dt.RuneFxData.Projectile, rotateUpdate, tarScale,
                    tarSpeed, tarDistance);
            // The start time is accumulated rather than computed from j, so float rounding can
            // build up slightly across the fifty additions.
            delayTime += 0.12f;
            list.Add(bullet);
        }

        return list;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buff = new BuffRuneData();
        // Function buff for the caster: a debuff-immunity effect whose id joins the skill ID and
        // the numeric CantBeSilenced value with "_". It uses -1 for time and interval, 100
        // probability and a stack limit of one.
        buff.SetFunctionBuff(new SkillEffect()
        {
            skillId = _id + "_" + (int)DeBuffIDEnum.CantBeSilenced,//免疫减益buff
            buffTarget = SkillEffect.BuffTargetType.Atker,
            effectType = SkillEffectType.ImmuneDeBuff,
            effectInterval = -1,
            effectTime = -1,
            buffProbability = 100,
            FxName = string.Empty,
            SuperpositionMax = 1,
        });
        PointerDt ptD = new PointerDt(PointerType.Appoint, 10, 100);
        RuneFxData fxData = new RuneFxData("", //释放特效
            "MageMan_attack3", //动画
            "", //子弹
            0,
            0,
            "roar", //音效
            "0|0|0"); //对齐偏移
        // The remaining numeric arguments (1 and 2 here) differ per skill in this group;
        // IgnoreInitCd is set on the record right after it is built.
        _dt = new RuneSkillData(_id, buff, FunctionType.Function, DamageType.AttackPercent, 1, 2, ptD, fxData);
        _dt.IgnoreInitCd = true;
        // Registers both the data record and this config under the same ID in the shared
        // ParseSkillTxt instance, so InitConfig is meant to run once per skill ID.
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }

    /// <summary>
    /// 系列初始化瞬爆效果
    /// </summary>
    protected SubSkillBase GetAnEffectSSBTime(CharacterBaseCtrl ctrl, int index, float deleyTime, string effectName)
    {
        // Builds a sub-skill that, at deleyTime, plays effectName at the attack position raised by
        // 1 on the y axis and ends itself through EndTriggerForTime with 0.1, both under the same
        // time condition. The index becomes the suffix of the sub-skill id, as in
        // GetAnBulletSSBTime.
        SubSkillBase item = new SubSkillBase();
        item.Init(ctrl, this._dt.SkillId, this._dt.SkillId + index.ToString());
        item.SetSkillTarget(new SkillTarget(UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, "0",
            SkillTargetEnum.Enemy, false));
        int j = 1;
        item.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_PlayFxAtAtkPos(j++, item, new SkillTriggerCondition_Time(deleyTime), effectName,
                0.9f, new UnityEngine.Vector3(0f, 1, 0.0f), false, true, UnityEngine.Vector3.one, true),
            new SkillTrigger_EndTriggerForTime(j++, item, new SkillTriggerCondition_Time(deleyTime), 0.1f,
                true, ""),
        });
        item.SkillPerf = new SkillPerf_NextSkill(item);
        return item;
    }

    ///<summary>攻击特效含碰撞检测</summary>
    protected SubSkillBase GetAnBulletSSBTime(CharacterBaseCtrl ctrl, int index, float startTime, string effectName,
        bool _rotateUpdate, float _tarScale, float _tarSpeed, float _tarDistance)
    {
        // The effect, the end timer and the linear flight all start at startTime. The collider
        // check and the hit do not use a time condition; they fire on the sub-skill's Notify
        // broadcast, dealing attack-percent damage to enemies.
        SubSkillBase item = new SubSkillBase();
        item.Init(ctrl, this._dt.SkillId, this._dt.SkillId + index.ToString());
        item.SetSkillTarget(new SkillTarget(UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, "0",
            SkillTargetEnum.Enemy, false));
        int j = 1;
        item.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_PlayFx(j++, item, new SkillTriggerCondition_Time(startTime), effectName, "0|0|0",
                false, 2f, _tarScale, 0.0f, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_EndTriggerForTime(j++, item, new SkillTriggerCondition_Time(startTime), 0.1f, false, ""),
            new SkillTrigger_FlyFromBulletPoint(j++, item, new SkillTriggerCondition_Time(startTime),
                FlyType.Line, new FlyAction.FlyParam(_tarSpeed,
                    _tarDistance), 0f),
            new SkillTrigger_CheckCollider(j++, item,
                new SkillTriggerCondition_Broadcast(item.Notify),
                SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, SkillTargetEnum.Enemy, 999f, 0f, false),
            new SkillTrigger_Hit(j++, item,
                new SkillTriggerCondition_Broadcast(item.Notify),
                DamageType.AttackPercent, 1f, 999, this._dt.RuneFxData.Hit,
                new SkillEffect[0], "", BodyBips.BodySurroundRoot),
        });
        // Bullets finish with SkillPerf_NextSkillKillReady, while the opening sub-skill uses
        // SkillPerf_NextSkill.
        item.SkillPerf = new SkillPerf_NextSkillKillReady(item);
        return item;
    }
}
