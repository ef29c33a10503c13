using UnityEngine;
using System.Collections.Generic;
using SkillTrigger;
using Battle;

public class Skill_20000055 : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "20000055";
    public Skill_20000055()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> skillList = new List<SubSkillBase>();
        //出蹦
        SubSkillBase pounce01 = new SubSkillBase();
        // The suffixes "1" and "2" separate the two steps, and triggerId restarts at 1 for the
        // second.
        pounce01.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var target = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy);
        pounce01.SetSkillTarget(target);
        int triggerId = 1;
        pounce01.SetTriggers(new SkillTrigger.SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(triggerId++,pounce01,new SkillTriggerCondition_Time(),true),
            new SkillTrigger_PlayAnimation(triggerId++,pounce01,new SkillTriggerCondition_Time(),_dt.RuneFxData.Animation),            
            new SkillTrigger_EndTriggerForAni(triggerId++,pounce01,new SkillTriggerCondition_Time(),"EndAttack",true),
            new SkillTrigger_AimTarget(triggerId++,pounce01,new SkillTriggerCondition_Time(),true),
        });
        pounce01.SkillPerf = new SkillPerf_NextSkill(pounce01);
        skillList.Add(pounce01);

        //出蹦
        SubSkillBase pounce02 = new SubSkillBase();
        pounce02.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
        pounce02.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        triggerId = 1;
        pounce02.SetTriggers(new SkillTrigger.SkillTriggerBase[]
        {
            new SkillTrigger_PlayFx(triggerId++,pounce02,new SkillTriggerCondition_AnimaFinish(pounce02.Ctrl,"StartAttack"),"Spider_attack","0|0.5|0",false,6f,1f,0f,true,BodyBips.BodyEffectRoot),
            new SkillTrigger_Fly(triggerId++,pounce02,new SkillTriggerCondition_AnimaFinish(pounce02.Ctrl,"StartAttack"),FlyType.Line,new FlyAction.FlyParam(12f,40f),0f,false,true),
            new SkillTrigger_CheckCollider(triggerId++,pounce02,new SkillTriggerCondition_Broadcast(pounce02.Notify),SkillCollider.OnTriggerType.EnterAndStay,new int[]{12,19,20},SkillTargetEnum.Enemy,999f,0f,false),
            new SkillTrigger_Hit(triggerId++,pounce02,new SkillTriggerCondition_Broadcast(pounce02.Notify),DamageType.AttackPercent,1f,_dt.RuneFxData.HitCount,_dt.RuneFxData.Hit,new SkillEffect[]{},"",BodyBips.BodySurroundRoot),
            new SkillTrigger_EndTriggerForAni(triggerId++,pounce02,new SkillTriggerCondition_Time(),"EndAttack",false),
        });
        // Both steps end with SkillPerf_NextSkill; neither uses the kill-ready variant.
        pounce02.SkillPerf = new SkillPerf_NextSkill(pounce02);
        skillList.Add(pounce02);

        return skillList;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();
        PointerDt pointDt = new PointerDt(PointerType.Appoint, 15f, 100f);
        RuneFxData fx = new RuneFxData("", "", "Spider_attack_hit",0f, 0f, "Cast Spell", "0|0|0", 0);
        // HitCount is set on fx before fx is passed into RuneSkillData, so _dt.RuneFxData.HitCount
        // reads 1.
        fx.HitCount = 1;
        _dt = new RuneSkillData(_id, buffData, FunctionType.Function, DamageType.AttackPercent, 1f, 3f, pointDt, fx);
        _dt.IgnoreInitCd = true;
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
