/*
 * Builds a cast sub-skill that plays sound and animation, holds and aims the caster, and spawns a
 * projectile effect once StartAttack finishes. On the sub-skill's broadcast it drops that effect
 * along a curve, and it releases the caster after EndAttack. Its SkillPerfFly_NextSkill carries
 * eight follow-up shots from GetNextSkill. The shots are spaced 45 degrees apart in a ring that
 * starts at a random offset, and each one flies in a line, checks collisions and deals hits.
 * InitConfig sets _dt, which both builders read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>_20000090 创建单位：鬼面幻术师</summary>
public class Skill_20000090 : SkillTrigger.SkillConfigBase_Abs
{
    public new const string ID = "20000090";

    public Skill_20000090()
    {
    }

    override public List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();

        // Trigger indices for the cast start at 1, while each follow-up shot starts its own at 0.
        int index = 1;
        //起始技能索引
        SubSkillBase aoe = new SubSkillBase();
        // Sub-skill ids use an underscore suffix: "20000090_1" for the cast and "20000090_2" for
        // every shot.
        aoe.Init(ctrl, _dt.SkillId, _dt.SkillId + "_1");
        // 目标
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        aoe.SetSkillTarget(target);
        List<SkillTrigger.SkillTriggerBase> triggers = new List<SkillTrigger.SkillTriggerBase>();
        // 音效
        triggers.Add(new SkillTrigger_PlaySound(index++, aoe, new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound));
        
        // Sound and animation share the FxDelay start time, while holding and aiming start at time
        // 0.
        triggers.Add(new SkillTrigger_PlayAnimation(index ++, aoe, new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.Animation));
        triggers.Add(new SkillTrigger_AttackMoveHolding (index ++, aoe, condition:new SkillTrigger.SkillTriggerCondition_Time(0)));
        triggers.Add(new SkillTrigger_AimTarget (index++, aoe, condition:new SkillTrigger.SkillTriggerCondition_Time(0), isLimit:true, haveOffset:false, offset:0));
        // Unlike the triggers above, the projectile effect is gated on the StartAttack animation
        // condition rather than on a timer.
        triggers.Add(new SkillTrigger_PlayFx (index ++, aoe, new SkillTrigger.SkillTriggerCondition_AnimaFinish(aoe.Ctrl,"StartAttack"),_dt.RuneFxData.Projectile,"0|1|2.3",false,0,envelope:1,BodyEffectRoot:BodyBips.BodyEffectRoot));

        //发射金蛋
        triggers.Add(new SkillTrigger_CurveDrop (index ++, aoe, new SkillTrigger.SkillTriggerCondition_Broadcast(aoe.Notify)));
        // EndTriggerForAni names EndAttack, and the next hold waits for EndAttack to finish, with
        // forced guard and motion reset both turned off.
        triggers.Add(new SkillTrigger_EndTriggerForAni (index ++, aoe, condition:new SkillTrigger.SkillTriggerCondition_Time(0),"EndAttack"));
        triggers.Add(new SkillTrigger_AttackMoveHolding (index ++, aoe, condition:new SkillTrigger.SkillTriggerCondition_AnimaFinish(aoe.Ctrl,"EndAttack"),isForceGuard: false,isForceResetMotion: false));

        aoe.SetTriggers(triggers.ToArray());
        aoe.SkillPerf = new SkillPerfFly_NextSkill(aoe,fxName:"109057_3_1_a");
        // GetNextSkill runs at build time, so each call of GetFirstSkillBase picks one random ring
        // offset, and all eight shots share it.
        aoe.SkillPerf.SetNextSkill(GetNextSkill(ctrl));
        list.Add(aoe);
        return list;
    }

    public SubSkillBase[] GetNextSkill(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> skills = new List<SubSkillBase>();
        //金蛋：环散步
        float offsetAngle = RandomTool.Range(0, 60);
        // Eight shots give a spacing of 360 / 8 = 45 degrees.
        int ballCount = 8;
        for (int i = 0; i < ballCount; i++)
        {
            // 起始技能索引
            SubSkillBase aoe = new SubSkillBase(false);
            aoe.Init(ctrl, _dt.SkillId, _dt.SkillId + "_2");
            // 目标
            SkillTarget shotTarget = new SkillTarget(Vector3.up * (i * 360.0f / ballCount+offsetAngle), Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
            // The angle sits in the y component of the first SkillTarget vector and equals i * 360
            // / 8 + offset, so i = 3 with offset 10 gives 145.
            aoe.SetSkillTarget(shotTarget);
            aoe.SetSkillTarget(shotTarget);
            List<SkillTrigger.SkillTriggerBase> triggers = new List<SkillTrigger.SkillTriggerBase>();
            int index = 0;
            triggers.Add(new SkillTrigger_EndTriggerForTime(index ++, aoe, new SkillTrigger.SkillTriggerCondition_Time(0), 0));
                        
            triggers.Add(new SkillTrigger_PlayFx (index ++, aoe, condition:new SkillTrigger.SkillTriggerCondition_Time(0),FxName:"109057_3_a",position:"0|1|0",isBindTarget:false));
            // Each shot flies in a straight line using the skill's Speed and Distance.
            triggers.Add(new SkillTrigger_Fly (index ++, aoe, new SkillTrigger.SkillTriggerCondition_Broadcast(aoe.Notify),FlyType.Line, param:new FlyAction.FlyParam(_dt.Speed,_dt.Distance),delayTime:0));

            //碰撞检测
            triggers.Add(new SkillTrigger_CheckCollider(index ++, aoe, new SkillTrigger.SkillTriggerCondition_Broadcast(aoe.Notify), SkillCollider.OnTriggerType.EnterAndStay,
             new int[] {12,(int)Physical_Layer.STAND,(int)Physical_Layer.LIVING }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999));
            // Shots pass an empty buff array, so their hits apply no buffs, while the damage type,
            // damage and the 999 hit count still come from _dt.
            triggers.Add(new SkillTrigger.SkillTrigger_Hit (index ++, aoe, new SkillTrigger.SkillTriggerCondition_Broadcast(aoe.Notify), damageType:_dt.DamageType,damage:_dt.Damage, hitCount:_dt.RuneFxData.HitCount,hitFxName:_dt.RuneFxData.Hit,
            buffList:new SkillEffect[0],hitSound:_dt.RuneFxData.HitSound,parent:BodyBips.BodySurroundRoot));

            aoe.SetTriggers(triggers.ToArray());
            // Shots use the plain SkillPerfBase and have no next skill set, so the chain ends with
            // them.
            aoe.SkillPerf = new SkillPerfBase(aoe);
            skills.Add(aoe);
        }
        return skills.ToArray();
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffRuneData = new BuffRuneData();
        
        // Fly pointer with attack range 20, with the second value, 30, passed positionally.
        PointerDt pointerDt = new PointerDt(PointerType.Fly, atkRange: 20f,30f);
        
        RuneFxData fxData = new RuneFxData("", "109057_3_a", "", 0f, 0f, "Skill2", "0|0|0") { HitCount = 999 };
        // The BuffRuneData passed here has no function buffs set, and the cooldown is 4 seconds.
        _dt = new RuneSkillData(_id, buffRuneData, FunctionType.Damage, DamageType.AttackPercent, 1.0f, cdTime: 4, pointerDt, fxData);
        _dt.IgnoreInitCd = true;
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.AddConfig(_id, this);
    }

}
