/*
 * Defines a single-strike skill made of one sub-skill. The sub-skill holds attack movement, plays
 * the configured projectile effect in the caster's rotation, starts the animation and aims, all at
 * time 0, then ends on the "EndAttack" animation event. Collider check and hit triggers fire on
 * the sub-skill's Notify broadcast and deal attack-percent damage to enemies. InitConfig gives the
 * caster a debuff-immunity function buff and registers _dt, so it must run before
 * GetFirstSkillBase reads _dt.
 */
using System.Collections.Generic;
using SkillTrigger;

/// <summary>
/// 重击：敦实者
/// </summary>
public class Skill_20000050 : SkillConfigBase_Abs
{
    public const string ID = "20000050";

    public Skill_20000050()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();
        SubSkillBase item = new SubSkillBase();
        item.Init(ctrl, this._dt.SkillId, this._dt.SkillId + "1");
        SkillTarget atkTar = new SkillTarget(UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, "0",
            (SkillTargetEnum) this._dt.RuneFxData.SkillTarget, false);
        item.SetSkillTarget(atkTar);
        int i = 1;
        // The trigger set matches Skill_20000047 except that the projectile effect gets 1.0 and
        // true in the slots where that skill passes 0.95 and false. The collider check also passes
        // 0.75.
        item.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(i++, item, new SkillTriggerCondition_Time(0f), true, true, true),
            new SkillTrigger_PlayFxInSelfRotation(i++, item, new SkillTriggerCondition_Time(0f),
                this._dt.RuneFxData.Projectile, 1.0f,
                new UnityEngine.Vector3(0f, 0f), true, true, UnityEngine.Vector3.one, true,false),
            new SkillTrigger_PlayAnimation(i++, item, new SkillTriggerCondition_Time(0f),
                this._dt.RuneFxData.Animation),
            new SkillTrigger_EndTriggerForAni(i++, item, new SkillTriggerCondition_Time(0f), "EndAttack", true),
            new SkillTrigger_AimTarget(i++, item, new SkillTriggerCondition_Time(0f), true, false, 0f, true),
            new SkillTrigger_CheckCollider(i++, item,
                new SkillTriggerCondition_Broadcast(item.Notify),
                SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, SkillTargetEnum.Enemy, 999f, 0.75f, false),
            new SkillTrigger_Hit(i++, item,
                new SkillTriggerCondition_Broadcast(item.Notify),
                DamageType.AttackPercent, 1f, 999, this._dt.RuneFxData.Hit,
                new SkillEffect[0], "", BodyBips.BodySurroundRoot),
        });
        // SkillPerf_NextSkill is attached with no next skill set, and this sub-skill is the only
        // list entry.
        item.SkillPerf = new SkillPerf_NextSkill(item);
        list.Add(item);
        return list;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buff = new BuffRuneData();
        // Same debuff-immunity function buff as the other skills here, with its id built from this
        // skill's ID.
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
            "KingMan_attack1", //子弹
            "", //命中
            0,
            0,
            "attack_1", //动作和音效
            "0|0|0"); //对齐偏移
        // The numeric arguments are 1 and 3, the only difference in this call from
        // Skill_20000047's 1 and 5; IgnoreInitCd is set afterwards.
        _dt = new RuneSkillData(_id, buff, FunctionType.Function, DamageType.AttackPercent, 1, 3, ptD, fxData);
        _dt.IgnoreInitCd = true;
        // Registers the data record and this config under the same ID in the shared ParseSkillTxt
        // instance, so this ID is expected to be added only once.
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
