/*
 * Sets up a two-step enemy attack. The first sub-skill holds movement, plays the configured
 * animation and aims. The second plays effects and a line warning, then hits the enemies its
 * collider check reports. InitConfig registers the data with the "Bee_Attack1_hit" hit effect and
 * with IgnoreInitCd set.
 */
using UnityEngine;
using System.Collections.Generic;
using SkillTrigger;

public class Skill_20000053 : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "20000053";
    public Skill_20000053()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> skillList = new List<SubSkillBase>();

        //蓄力
        SubSkillBase accumulate = new SubSkillBase();
        // The suffixes "1" and "2" keep the two steps' ids distinct under the one skill id.
        accumulate.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var target = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy);
        accumulate.SetSkillTarget(target);
        int triggerId = 1;
        // Trigger ids are local to each sub-skill, so triggerId is reset to 1 before the second
        // step.
        accumulate.SetTriggers(new SkillTrigger.SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(triggerId++,accumulate,new SkillTriggerCondition_Time(),true),
            new SkillTrigger_PlayAnimation(triggerId++,accumulate,new SkillTriggerCondition_Time(),_dt.RuneFxData.Animation),            
            new SkillTrigger_EndTriggerForAni(triggerId++,accumulate,new SkillTriggerCondition_Time(),"EndAttack",true),
            new SkillTrigger_AimTarget(triggerId++,accumulate,new SkillTriggerCondition_Time(),true),
        });
        accumulate.SkillPerf = new SkillPerf_NextSkill(accumulate);
        skillList.Add(accumulate);

        SubSkillBase spite = new SubSkillBase();
        spite.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
        spite.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        triggerId = 1;
        spite.SetTriggers(new SkillTrigger.SkillTriggerBase[]
        {
            new SkillTrigger_PlayFx(triggerId++,spite,new SkillTriggerCondition_AnimaFinish(spite.Ctrl,"StartAttack"),"Bee_Attack1","0|0|0",false,0.5f,1f,0f,false,BodyBips.BodyEffectRoot),
            new SkillTrigger_PlayFxAtAtkPos(triggerId++,spite,new SkillTriggerCondition_Time(0.3f),"LineWarning",0.8f,new Vector3(0f,1f,1f),true,true,new Vector3(0.5f,1f,_dt.Distance),false),
            new SkillTrigger_CheckCollider(triggerId++,spite,new SkillTriggerCondition_Broadcast(spite.Notify),SkillCollider.OnTriggerType.EnterAndStay,new int[]{12,19,20},SkillTargetEnum.Enemy,999f,0.05f,false),
            new SkillTrigger_Hit(triggerId++,spite,new SkillTriggerCondition_Broadcast(spite.Notify),DamageType.AttackPercent,1f,999,_dt.RuneFxData.Hit,new SkillEffect[]{},"",BodyBips.BodySurroundRoot),
            new SkillTrigger_EndTriggerForAni(triggerId++,spite,new SkillTriggerCondition_Time(),"EndAttack",false),
        });
        // Only the final step uses SkillPerf_NextSkillKillReady; the wind-up uses
        // SkillPerf_NextSkill.
        spite.SkillPerf = new SkillPerf_NextSkillKillReady(spite);
        skillList.Add(spite);

        return skillList;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();
        PointerDt pointDt = new PointerDt(PointerType.Appoint, 10f, 100f);
        RuneFxData fx = new RuneFxData("", "", "Bee_Attack1_hit", 0f, 0f, "Cast Spell", "0|0|0", 0);
        _dt = new RuneSkillData(_id, buffData, FunctionType.Function, DamageType.AttackPercent, 1f, 6f, pointDt, fx);
        // IgnoreInitCd is set after construction, so the constructor's values stay as given.
        _dt.IgnoreInitCd = true;
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
