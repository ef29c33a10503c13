/*
 * Builds a single sub-skill whose triggers run as a timed sequence. The caster holds still and
 * aims, hides on the stealth layer, flashes to a position and plays arrival effects. It then
 * reappears, plays its attack animation and fires a projectile effect, and that sub-skill's
 * broadcasts drive the collision checks and hits. InitConfig fills _dt and registers it with the
 * ParseSkillTxt singleton, and GetFirstSkillBase reads _dt, so configuration has to happen before
 * the skill is built.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>_20000088 创建单位：疾步幽灵</summary>
public class Skill_20000088 : Skill_20000023
{
    /// <summary>
    /// Hides the inherited ID so this class carries its own identifier.
    /// </summary>
    public new const string ID = "20000088";

    public Skill_20000088()
    {
    }

    override public List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();

        //起始技能索引
        SubSkillBase aoe = new SubSkillBase();
        // The sub-skill id is the skill id with "1" appended directly, with no separator, so
        // "20000088" becomes "200000881".
        aoe.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        // 目标
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        aoe.SetSkillTarget(target);
        int group = ctrl.gameObject.layer;
        int index = 1;
        // Trigger indices run from 1 to 13 in list order, but the time conditions set the real
        // schedule: hold, aim and the first effect at 0s, hide at 0.5s, flash at 0.6s, two arrival
        // effects at 0.7s, then reappear and animate at 1.1s. The projectile waits for StartAttack
        // to finish, and collider and hit wait for the sub-skill's broadcast.
        aoe.SetTriggers(new SkillTrigger.SkillTriggerBase[] {
            new SkillTrigger_AttackMoveHolding (index ++, aoe, condition:new SkillTrigger.SkillTriggerCondition_Time(0)),
            new SkillTrigger_AimTarget (index++, aoe, condition:new SkillTrigger.SkillTriggerCondition_Time(0), isLimit:true, haveOffset:false, offset:0),
            // 音效
            new SkillTrigger_PlaySound(index++, aoe, new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound),

            new SkillTrigger_PlayFxAtAtkPos (index ++, aoe, condition:new SkillTrigger.SkillTriggerCondition_Time(0), FxName:"EvilMage_show1", destory: 1.5f),
            new SkillTrigger_ActiveSelf(index ++, aoe, new SkillTrigger.SkillTriggerCondition_Time(0.5f), isVisible: false, layer: (int)BipedLayerCfgType.Stealth, isReverse: true),
             new SkillTrigger_FlashToPosition(index ++, aoe, new SkillTrigger.SkillTriggerCondition_Time(0.6f),false,false,Vector3.zero),
             new SkillTrigger_PlayFxAtAtkPos (index ++, aoe, condition:new SkillTrigger.SkillTriggerCondition_Time(0.7f), FxName:"EvilMage_ring_a", destory: 1.5f, isAttackPosAngle:true),
                 new SkillTrigger_PlayFxAtAtkPos (index ++, aoe, condition:new SkillTrigger.SkillTriggerCondition_Time(0.7f), FxName:"EvilMage_show2", destory: 1.5f, isAttackPosAngle:true),
             new SkillTrigger_ActiveSelf(index ++, aoe, new SkillTrigger.SkillTriggerCondition_Time(1.1f),isVisible:true, layer: (int)BipedLayerCfgType.Stealth,isReverse:true),
            new SkillTrigger_PlayAnimation(index ++, aoe, new SkillTrigger.SkillTriggerCondition_Time(1.1f), _dt.RuneFxData.Animation),
            new SkillTrigger_PlayFx (index ++, aoe, new SkillTrigger.SkillTriggerCondition_AnimaFinish(aoe.Ctrl,"StartAttack"),_dt.RuneFxData.Projectile,_dt.RuneFxData.Position,true, 0.6f,_dt.RuneFxData.FxScale,0,true,BodyBips.BodyEffectRoot),

            new SkillTrigger_CheckCollider(index ++, aoe, new SkillTrigger.SkillTriggerCondition_Broadcast(aoe.Notify), SkillCollider.OnTriggerType.EnterAndStay,
                new int[] {12,(int)Physical_Layer.STAND,(int)Physical_Layer.LIVING }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999),
            new SkillTrigger.SkillTrigger_Hit (index ++, aoe, new SkillTrigger.SkillTriggerCondition_Broadcast(aoe.Notify), damageType:_dt.DamageType,damage:_dt.Damage, hitCount:_dt.RuneFxData.HitCount,hitFxName:_dt.RuneFxData.Hit,
            buffList:_dt.BuffList.ToArray(),hitSound:_dt.RuneFxData.HitSound,parent:BodyBips.BodySurroundRoot),
        });

        // No SetNextSkill call follows, so no follow-up sub-skill is attached to this performance
        // object.
        aoe.SkillPerf = new SkillPerf_NextSkill(aoe);
        list.Add(aoe);
        return list;
    }

    public override void InitConfig()
    {
        _id = ID;
        // Self-centred area pointer with attack range 2 and range 50.
        PointerDt pointerDt = new PointerDt(PointerType.SelfArea, atkRange: 2.0f,range:50);
        
        // HitCount 999 is what the Hit trigger receives as its hit count, and the collider check
        // is also given 999.
        RuneFxData fxData = new RuneFxData("", "EvilMage_Skill2_a", "", 0f, 0f, "Skill2", "0|0|0") { HitCount = 999 };
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1.0f, cdTime: 8f, pointerDt, fxData);
        // The data and this config are registered under the same id, and GetFirstSkillBase later
        // reads this same _dt.
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.AddConfig(_id, this);
    }
}
