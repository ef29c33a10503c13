/*
 * Sets up a three-step enemy attack. A wind-up plays "Bite Attack" and aims, a second step plays
 * an effect at the target's position and hits enemies found by a collider check, and a third plays
 * a cast effect at the attacker. All three are returned in one list in that order. InitConfig
 * registers data whose hit-effect name is empty, and sets IgnoreInitCd.
 */
using UnityEngine;
using System.Collections.Generic;
using SkillTrigger;

public class Skill_20000054 : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "20000054";
    public Skill_20000054()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> skillList = new List<SubSkillBase>();

        //蓄力
        SubSkillBase accumulate = new SubSkillBase();
        accumulate.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var target = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy);
        accumulate.SetSkillTarget(target);
        int triggerId = 1;
        accumulate.SetTriggers(new SkillTrigger.SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(triggerId++,accumulate,new SkillTriggerCondition_Time(),true),
            new SkillTrigger_PlayAnimation(triggerId++,accumulate,new SkillTriggerCondition_Time(),"Bite Attack"),            
            new SkillTrigger_EndTriggerForAni(triggerId++,accumulate,new SkillTriggerCondition_Time(),"EndAttack",true),
            new SkillTrigger_AimTarget(triggerId++,accumulate,new SkillTriggerCondition_Time(),true),
        });
        accumulate.SkillPerf = new SkillPerf_NextSkill(accumulate);
        skillList.Add(accumulate);

        SubSkillBase suckBlood = new SubSkillBase();
        // The suffixes "1", "2" and "3" give the three steps distinct ids, and triggerId starts
        // again at 1 in each.
        suckBlood.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
        suckBlood.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        triggerId = 1;
        suckBlood.SetTriggers(new SkillTrigger.SkillTriggerBase[]
        {
            new SkillTrigger_PlayFxAtTargetIdPos(triggerId++,suckBlood,new SkillTriggerCondition_AnimaFinish(suckBlood.Ctrl,"StartAttack"),"Flower_attack","0|1|0",false,1.3f,1f,0f,false),
            new SkillTrigger_CheckCollider(triggerId++,suckBlood,new SkillTriggerCondition_Broadcast(suckBlood.Notify),SkillCollider.OnTriggerType.EnterAndStay,new int[]{12,19,20},SkillTargetEnum.Enemy,999f,1f,false),
            new SkillTrigger_Hit(triggerId++,suckBlood,new SkillTriggerCondition_Broadcast(suckBlood.Notify),DamageType.AttackPercent,1f,999,_dt.RuneFxData.Hit,new SkillEffect[]{},"",BodyBips.BodySurroundRoot),
            new SkillTrigger_EndTriggerForAni(triggerId++,suckBlood,new SkillTriggerCondition_Time(),"EndAttack",false),
        });
        // The damaging step uses SkillPerf_NextSkillKillReady, while the other two steps use
        // SkillPerf_NextSkill.
        suckBlood.SkillPerf = new SkillPerf_NextSkillKillReady(suckBlood);
        skillList.Add(suckBlood);

        SubSkillBase castFx = new SubSkillBase();
        // This step has no collider or hit trigger. It only plays "Flower_attack_cast" at the
        // attack position, 0.15 units up, and then waits for "EndAttack".
        castFx.Init(ctrl, _dt.SkillId, _dt.SkillId + "3");
        castFx.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        triggerId = 1;
        castFx.SetTriggers(new SkillTrigger.SkillTriggerBase[]
        {
            new SkillTrigger_PlayFxAtAtkPos(triggerId++,castFx,new SkillTriggerCondition_Time(0f),"Flower_attack_cast",0.8f,new Vector3(0f,0.15f,0f),false,true,Vector3.one,false),
            new SkillTrigger_EndTriggerForAni(triggerId++,castFx,new SkillTriggerCondition_Time(),"EndAttack",false),
        });
        castFx.SkillPerf = new SkillPerf_NextSkill(castFx);
        skillList.Add(castFx);

        return skillList;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();
        PointerDt pointDt = new PointerDt(PointerType.Appoint, 10f, 100f);
        // The third argument is the hit-effect name that the second step reads through
        // _dt.RuneFxData.Hit.
        RuneFxData fx = new RuneFxData("", "", "", 0f, 0f, "Cast Spell", "0|0|0", 0);
        _dt = new RuneSkillData(_id, buffData, FunctionType.Function, DamageType.AttackPercent, 1f, 4f, pointDt, fx);
        _dt.IgnoreInitCd = true;
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
