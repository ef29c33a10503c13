/*
 * Defines a rune skill made of one sub-skill. InitConfig builds the RuneSkillData in _dt and
 * registers this config with ParseSkillTxt. GetFirstSkillBase later reads _dt to build a trigger
 * chain for a given character. The chain starts the attack hold, sound, animation and aim, then
 * spawns the projectile effect. Once the StartAttack animation finishes, it checks colliders on
 * the monster, enemy and boss layers. A Hit trigger gated on the sub-skill's Notify broadcast
 * applies damage and the buffs from _dt.BuffList.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000074: SkillConfigBase_Abs
{
    public const string ID = "20000074";
    public Skill_20000074()
    {

    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var skillBases = new List<SubSkillBase>();

        SubSkillBase subSkill = new SubSkillBase();
        // The sub-skill key is _dt.SkillId with "1" appended, which keeps it apart from the
        // skill's own id.
        subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        subSkill.SetSkillTarget(skillTarget);
        var triCount = 1;
        // The first four triggers use triCount++ and get numbers 1 to 4, which leaves triCount at
        // 5. The last three use ++triCount and get 6, 7 and 8.
        subSkill.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_AttackMoveHolding(triCount++, subSkill, new SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlaySound(triCount++, subSkill, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound),
            new SkillTrigger_PlayAnimation(triCount++, subSkill, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),
            new SkillTrigger_AimTarget(triCount++, subSkill, new SkillTriggerCondition_Time(0), true, false),
            new SkillTrigger_PlayFx(++triCount, subSkill, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, true, 1, _dt.RuneFxData.FxScale),
            new SkillTrigger_CheckCollider(++triCount, subSkill, new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, AnimaKey.StartAttack), SkillCollider.OnTriggerType.EnterAndStay, new int[] { (int)LayerEnum.MonsterLayer,(int)LayerEnum.EnemyLayer,(int)LayerEnum.BossLayer}, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999),
            new SkillTrigger_Hit(++triCount, subSkill, new SkillTriggerCondition_Broadcast(subSkill.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound),
        });
        subSkill.SkillPerf = new SkillPerf_NextSkill(subSkill);
        skillBases.Add(subSkill);
        return skillBases;
    }

    //初始化
    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();

        PointerDt pointerDt = new PointerDt(PointerType.SelfArea, 8f, 8f);
        // The visual settings here feed every trigger above through _dt.RuneFxData, so changing
        // them changes this skill only.
        RuneFxData fxData = new RuneFxData("", "109058_3", "", 1, 0, "Skill1", "0|0|0", 0, 1f);
        fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, buffData, FunctionType.Function, DamageType.AttackPercent, 1, 6, pointerDt, fxData);
        _dt.IgnoreInitCd = true;
        // _dt must be fully built before this registration, because GetFirstSkillBase reads every
        // value it uses from _dt.
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
