/*
 * Defines rune skill 20000025 as twenty sub-skills whose projectiles appear along an outward
 * spiral and then drop. Each loop pass computes its spiral point and builds an ordered trigger
 * list. The cast effect and the projectile at that point run at time 0, and the fall, collider and
 * hit run on the Notify broadcast. Each sub-skill's start is staggered by 0.05 s. InitConfig fills
 * _dt, adds a camera shake and registers the data and this object with ParseSkillTxt.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000025 : SkillConfigBase_Abs
{
    //ID
    public const string ID = "20000025";
    //constructor
    public Skill_20000025() { }

    //override base function
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> rtnSkillBaseList = new List<SubSkillBase>();
        // Kept across passes: the first sub-skill takes indices 1 to 6, and each later one adds
        // five more.
        int baseIndex = 1;

        int skillCount = 20;// 符文类技能数量不能大于标记位

        // This value is replaced at the top of every pass, so only the per-pass radius matters.
        Vector3 startPos = new Vector3(0.3f, 0f, 0f);
        for (int i = 0; i < skillCount; i++)
        {
            SubSkillBase skillBase = new SubSkillBase();
            skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + i);

            //目标判定
            SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero,
                "0", (SkillTargetEnum)(_dt.RuneFxData.SkillTarget), false);

            skillBase.SetSkillTarget(skillTarget);

            List<SkillTriggerBase> rtnList = new List<SkillTriggerBase>();

            // The radius grows by 0.3 and the angle by 40 degrees per pass. For i = 1, (0.6, 0, 0)
            // rotated 40 degrees about Y gives about (0.46, 0, -0.39). For i = 19 the radius
            // reaches 6.0 at 760 degrees, just over two turns.
            startPos = new Vector3(0.3f + 0.3f * i, 0f, 0f);
            Vector3 testPos = Quaternion.Euler(new Vector3(0, i * 40, 0)) * startPos;
            #region 施加子弹

            // Only the first sub-skill plays the cast sound, so twenty projectiles make one sound.
            if (i == 0)
            {
                rtnList.Add(new SkillTrigger_PlaySound(baseIndex++, skillBase,
                    new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1, MgrMusic.SoundType.Sound3D));
            }

            rtnList.Add(new SkillTrigger_PlayCastFx(baseIndex++, skillBase,
                    new SkillTriggerCondition_Time(0), _dt.RuneFxData.Cast, Vector3.up, false, 1));

            // The spiral point's x and z go into the offset string with y fixed at 0.
            rtnList.Add(new SkillTrigger_PlayFxAtTargetPos(baseIndex++, skillBase,
                new SkillTriggerCondition_Time(0), _dt.RuneFxData.Projectile, testPos.x + "|0|" + testPos.z, false, 0,
                _dt.RuneFxData.FxScale, 0f, false));
            #endregion

            //飞起来
            rtnList.Add(new SkillTrigger_Fly(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
               FlyType.DropDown, new FlyAction.FlyParam(_dt.Speed, _dt.Distance)));

            //碰撞器
            rtnList.Add(new SkillTrigger_CheckCollider(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
              SkillCollider.OnTriggerType.EnterAndStay,
              new int[] { (int)GameLayer.SelfTrigger, (int)GameLayer.Enemy_Trigger, (int)GameLayer.TotemEnemy_Trigger },
              (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 2));

            //碰撞结算
            rtnList.Add(new SkillTrigger_Hit(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
                _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(),
                _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot));

            skillBase.SetTriggers(rtnList.ToArray());
            skillBase.SkillPerf = new SkillPerfBase_DelayByFx(skillBase, 3, "SB1_003");


            // Starts are 0.05 s apart, running from 0 to 0.95 s across the twenty sub-skills.
            skillBase.SetStartParam(i * 0.05f);

            rtnSkillBaseList.Add(skillBase);
        }

        return rtnSkillBaseList;
    }

    //初始化数据结构
    public override void InitConfig()
    {
        _id = ID;
        PointerDt pointerData = new PointerDt(PointerType.Fly, 200f, 30);

        RuneFxData fxData = new RuneFxData("", "SB3_001", "109019", 0f, 0f, "Skill3", "0|0|0", (int)(SkillTargetEnum.Self_35));
        fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 2, 10, pointerData, fxData);
        _dt.SetCameraShake(GameCamera.SkillShakeType.Fire, 0.1f, 0.2f, 0.3f);

        //加入skill匹配字典(技能ID：配置)
        BaseMgrSingleton<ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);

        //添加skillconfig(技能ID：脚本逻辑，就是上面的GetFirstSkillBase)
        BaseMgrSingleton<ParseSkillTxt>.Instance.AddConfig(_id, this);
    }
}
