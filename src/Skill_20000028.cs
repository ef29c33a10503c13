/*
 * Defines rune skill 20000028 as twenty projectiles spaced evenly on a ring of radius 5. Each is
 * shown in turn, turned along the ring and then flown in a straight line. Each loop pass computes
 * its ring point and angle and schedules the projectile effect at a growing time, so the ring
 * fills one by one. The follow, rotation, flight, collider and hit are tied to the sub-skill's
 * Notify broadcast. InitConfig fills _dt with a random search type and registers it with
 * ParseSkillTxt.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;


public class Skill_20000028 : SkillConfigBase_Abs
{
    //ID
    public const string ID = "20000028";
    //constructor
    public Skill_20000028() { }

    //override base function
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> rtnSkillBaseList = new List<SubSkillBase>();
        // Kept across passes: the first sub-skill takes indices 1 to 8, and each later one adds
        // seven more.
        int baseIndex = 1;

        int skillCount = 20;// 符文类技能数量不能大于标记位
        // Gives 18 degrees between projectiles; changing skillCount respaces the whole ring.
        float angle = 360f / skillCount;

        Vector3 startPos = new Vector3(5f, 0f, 0f);
        for (int i = 0; i < skillCount; i++)
        {
            SubSkillBase skillBase = new SubSkillBase();
            skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + i);

            //目标判定
            SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero,
                "0", (SkillTargetEnum)(_dt.RuneFxData.SkillTarget), false);

            skillBase.SetSkillTarget(skillTarget);

            int nowLayer = ctrl.gameObject.layer;

            List<SkillTriggerBase> rtnList = new List<SkillTriggerBase>();

            #region 施加子弹

            // Only the first pass adds the cast sound.
            if (i == 0)
            {
                rtnList.Add(new SkillTrigger_PlaySound(baseIndex++, skillBase,
                    new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1, MgrMusic.SoundType.Sound3D));
            }

            // Rotates (5, 0, 0) by i * 18 degrees about Y; for example, i = 5 gives about (0, 0,
            // -5), a quarter turn.
            Vector3 testPos = Quaternion.Euler(new Vector3(0, i * angle, 0)) * startPos;

            rtnList.Add(new SkillTrigger_PlayCastFx(baseIndex++, skillBase,
                    new SkillTriggerCondition_Time(0), _dt.RuneFxData.Cast, Vector3.up, false, 1));

            // The effect time 0.1 + 0.05 * i runs from 0.1 s for the first projectile to 1.05 s
            // for the last. It is the only stagger, since these sub-skills get no start parameter.
            rtnList.Add(new SkillTrigger_PlayFx(baseIndex++, skillBase,
                new SkillTriggerCondition_Time(0.1f + 0.05f * i), _dt.RuneFxData.Projectile, testPos.x + "|0|" + testPos.z, false, 5,
                _dt.RuneFxData.FxScale,0f, false, BodyBips.BodyEffectRoot));

            #endregion


            #region <<<<<<<<<<子弹飞效果

            // Receives the same ring point used for the effect offset, so the follow keeps each
            // projectile on its own slot.
            rtnList.Add(new SkillTrigger_FollowAtker(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
                testPos, false, 1.1f, 1f));
            //#2 看向日周方向
            rtnList.Add(new SkillTrigger_FxRotation(baseIndex++, skillBase,
                new SkillTriggerCondition_Broadcast(skillBase.Notify),
                Quaternion.Euler(new Vector3(0, i * angle + 90, 0)),
                Quaternion.Euler(new Vector3(0, i * angle + 90, 0)), 0.1f, 0f));

            rtnList.Add(new SkillTrigger_Fly(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
                FlyType.Line, new FlyAction.FlyParam(_dt.Speed, _dt.Distance), 1.2f));
            #endregion

            //碰撞器
            rtnList.Add(new SkillTrigger_CheckCollider(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
              SkillCollider.OnTriggerType.EnterAndStay,
              new int[] { (int)GameLayer.SelfTrigger, (int)GameLayer.Enemy_Trigger,
           (int)GameLayer.TotemEnemy_Trigger },
              (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 0.3f));

            //碰撞结算
            rtnList.Add(new SkillTrigger_Hit(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
                _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(),
                _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot));



            skillBase.SetTriggers(rtnList.ToArray());

            skillBase.SkillPerf = new SkillPerfBase(skillBase);

            rtnSkillBaseList.Add(skillBase);
        }

        return rtnSkillBaseList;
    }

    //初始化数据结构
    public override void InitConfig()
    {
        _id = ID;
        PointerDt pointerData = new PointerDt(PointerType.Fly, 30, 90);

        RuneFxData fxData = new RuneFxData("", "SB5_001", "Greenhit_002", 0f, 0f, "Skill3", "0|0|0", (int)(SkillTargetEnum.Self_35));
        fxData.HitCount = 999;
        // HitCount was raised to 999 just above, before the data object is built from fxData.
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 3, 15, pointerData, fxData);

        _dt.SearchType = RuneSkillData.SearchEnemyType.Random;

        //加入skill匹配字典(技能ID：配置)
        BaseMgrSingleton<ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);

        //添加skillconfig(技能ID：脚本逻辑，就是上面的GetFirstSkillBase)
        BaseMgrSingleton<ParseSkillTxt>.Instance.AddConfig(_id, this);
    }
}
