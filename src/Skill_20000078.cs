/*
 * Builds a volley of twelve sub-skills, one per shot, and returns them together from
 * GetFirstSkillBase. Each shot is timed 0.1 after the previous one, and the effect offset
 * alternates between two sides. Each shot flies as a reflecting projectile using _dt.Speed and
 * _dt.Distance, checks colliders on Enter and applies _dt.BuffList on hit. Only the first shot
 * starts the movement hold and the animation. Only the last shot adds the closing
 * AttackMoveHolding with its first two flags false.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000078: SkillConfigBase_Abs
{
    public const string ID = "20000078";
    public Skill_20000078()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var skillCount = 12;
        var skillBases = new List<SubSkillBase>();
        float shotTime =0;
        for (int i = 0; i < skillCount; i++)
        {
            SubSkillBase subSkill = new SubSkillBase();
            subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
            // Shot i fires at 0.2 + 0.1·i, so shot 0 fires at 0.2 and shot 11 at 1.3.
            shotTime = 0.2f+i*0.1f;
            var skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
            subSkill.SetSkillTarget(skillTarget);
            var initTri = new List<SkillTriggerBase>();
            // Numbering restarts for each shot. The first shot's triggers run 1 to 9, the middle
            // shots 1 to 7, and the last shot 1 to 8.
            var triCount = 1;
            if (i==0)
            {
                initTri.Add(new SkillTrigger_AttackMoveHolding(triCount++, subSkill, new SkillTriggerCondition_Time(shotTime), true, true, true));
                initTri.Add(new SkillTrigger_PlayAnimation(triCount++, subSkill, new SkillTriggerCondition_Time(shotTime), _dt.RuneFxData.Animation));
            }
            initTri.Add(new SkillTrigger_AimTarget(triCount++, subSkill, new SkillTriggerCondition_Time(shotTime), true, true));
            initTri.Add(new SkillTrigger_PlaySound(triCount++, subSkill, new SkillTriggerCondition_Time(shotTime), _dt.RuneFxData.FxSound));
            // Even shots use "-0.8|0|0" and odd shots use "0.8|0|0" in place of
            // RuneFxData.Position, so consecutive shots alternate the sign of the first component.
            initTri.Add(new SkillTrigger_PlayFx(triCount++, subSkill, new SkillTriggerCondition_Time(shotTime), _dt.RuneFxData.Projectile, i%2==0?"-0.8|0|0":"0.8|0|0", false, 0, _dt.RuneFxData.FxScale));
            if (i==(skillCount-1))
            {
                initTri.Add(new SkillTrigger_AttackMoveHolding(triCount++, subSkill, new SkillTriggerCondition_Time(shotTime), false, false, true));
            }
            initTri.Add(new SkillTrigger_EndTriggerForTime(triCount++, subSkill, new SkillTriggerCondition_Time(shotTime), .15f));
            // The Fly, collider check and Hit triggers wait on the sub-skill's Notify broadcast
            // rather than a time.
            initTri.Add(new SkillTrigger_Fly(triCount++, subSkill, new SkillTriggerCondition_Broadcast(subSkill.Notify),
                FlyType.Reflect, new FlyAction.FlyParam_Reflect(_dt.Speed, _dt.Distance)));
            // This check uses OnTriggerType.Enter, unlike the EnterAndStay checks in the area
            // skills of this set.
            initTri.Add(new SkillTrigger_CheckCollider(triCount++, subSkill, new SkillTriggerCondition_Broadcast(subSkill.Notify), SkillCollider.OnTriggerType.Enter, new int[] { (int)LayerEnum.MonsterLayer,(int)LayerEnum.EnemyLayer,(int)LayerEnum.BossLayer}, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999));
            initTri.Add(new SkillTrigger_Hit(triCount++, subSkill, new SkillTriggerCondition_Broadcast(subSkill.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound));
            subSkill.SetTriggers(initTri.ToArray());
            subSkill.SkillPerf = new SkillPerf_NextSkill(subSkill);
            skillBases.Add(subSkill);
        }
        return skillBases;
    }

    //初始化
    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();


        PointerDt pointerDt = new PointerDt(PointerType.Fly, 20f, 40);
        RuneFxData fxData = new RuneFxData("", "109059_1", "", 0f, 0, "Skill3", "0|0|0", 0, 1f);
        fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, buffData, FunctionType.Function, DamageType.AttackPercent, 1, 12,
                                                          pointerDt, fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
