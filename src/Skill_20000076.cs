/*
 * Configures a charge attack. InitConfig defines a self-buff, and the Hit trigger supplies the
 * damage. GetFirstSkillBase builds one sub-skill that aims and plays sound and animation. Once the
 * StartAttack animation finishes, it both spawns the effect and starts a Charge_Fire trigger over
 * _dt.Distance. A sprint collider check on the monster, enemy and boss layers and the Hit trigger
 * respond to the sub-skill's Notify broadcast. InitConfig builds _dt and registers the config with
 * ParseSkillTxt.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000076: SkillConfigBase_Abs
{
    public const string ID = "20000076";
    public Skill_20000076()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var curSkillBases = new List<SubSkillBase>();
        var triCount = 1;

        SubSkillBase subSkill = new SubSkillBase();
        subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        subSkill.SetSkillTarget(skillTarget);
        // Every trigger uses triCount++, so they are numbered 1 through 8 in list order.
        subSkill.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_AttackMoveHolding(triCount++, subSkill, new SkillTriggerCondition_Time(0), false, true, true),
            new SkillTrigger_PlaySound(triCount++, subSkill, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound),
            new SkillTrigger_PlayAnimation(triCount++, subSkill, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),
            new SkillTrigger_AimTarget(triCount++, subSkill, new SkillTriggerCondition_Time(0), true, false),
            new SkillTrigger_PlayFx(triCount++, subSkill, new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, AnimaKey.StartAttack), _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, false, 0, _dt.FxScale),
            new SkillTrigger_CheckCollider_Sprint(triCount++, subSkill, new SkillTriggerCondition_Broadcast(subSkill.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { (int)LayerEnum.MonsterLayer,(int)LayerEnum.EnemyLayer,(int)LayerEnum.BossLayer}, (SkillTargetEnum)_dt.RuneFxData.SkillTarget,.3f),
            new SkillTrigger_Hit(triCount++, subSkill, new SkillTriggerCondition_Broadcast(subSkill.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, new SkillEffect[]{ }, _dt.RuneFxData.HitSound),
            new SkillTrigger_Charge_Fire(triCount++, subSkill, new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, AnimaKey.StartAttack), _dt.Distance),
        });

        subSkill.SkillPerf = new SkillPerf_NextSkill(subSkill);
        var subsk_explode = new SubSkillBase();
        subsk_explode.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
        subsk_explode.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        curSkillBases.Add(subSkill);
        return curSkillBases;
    }

    //初始化
    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();

        // A single SpeedUp effect aimed at the attacker. Its skillId is _id plus "_32", which
        // gives "20000076_32".
        buffData.SetFunctionBuff(new SkillEffect[] {
            new SkillEffect(){skillId=_id+"_"+32,buffTarget=SkillEffect.BuffTargetType.Atker,effectType=SkillEffectType.SpeedUp,effectTime=-1,effectInterval=-1
            ,effectDis=0,damageType=DamageType.Fixed,effectValue=8,buffProbability=100,FxName = "109058_2",SuperpositionMax = 1}
        });
        PointerDt pointerDt = new PointerDt(PointerType.Appoint, 8f, 40f);
        RuneFxData fxData = new RuneFxData("", "109058_2_1", "", 1, 0, "Skill3", "0|0|0", 0, 1.9f);
        // IgnoreInitCd is left unset here, as in Skill_20000080; the other configs in this set
        // enable it.
        _dt = new RuneSkillData(_id, buffData, FunctionType.Function, DamageType.AttackPercent, 1, 6,pointerDt, fxData);
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
