/*
 * Defines rune skill 20000024 as six timed sub-skills. Each one aims at the target, shows a
 * warning circle and a projectile at a random spot near it, then drops the projectile there.
 * GetFirstSkillBase builds an ordered trigger list for each sub-skill. Triggers on fixed times
 * handle the aim and the effects, while the fall, the collider check and the ground hit wait for
 * the sub-skill's Notify broadcast. InitConfig fills the _dt data that GetFirstSkillBase reads and
 * registers both the data and this object with the ParseSkillTxt singleton, so it has to run
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000024 : SkillConfigBase_Abs
{
    //ID
    public const string ID = "20000024";
    //constructor
    public Skill_20000024() { }

    //override base function
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> rtnSkillBaseList = new List<SubSkillBase>();
        // Declared outside the loop, so trigger indices keep counting across sub-skills: the first
        // sub-skill adds nine triggers (1 to 9), the middle ones six each, and the second
        // sub-skill starts at 10.
        int baseIndex = 1;

        int skillCount = 6;// 符文类技能数量不能大于标记位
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

            #region 施加fly
            //第一条技能
            if (i == 0)
            {
                //播放动画
                rtnList.Add(new SkillTrigger_AttackMoveHolding(baseIndex++, skillBase,
                    new SkillTriggerCondition_Time(0), true, true, false));

                rtnList.Add(new SkillTrigger_PlaySound(baseIndex++, skillBase,
                    new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1, MgrMusic.SoundType.Sound3D));

                //播放动画
                rtnList.Add(new SkillTrigger_PlayAnimation(baseIndex++, skillBase,
                    new SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation));

            }
            else if (i == skillCount - 1)
            {
                rtnList.Add(new SkillTrigger_AttackMoveHolding(baseIndex++, skillBase,
                    new SkillTriggerCondition_Time(0), true, true, true));
            }

            // Each sub-skill draws its own random offset, with each axis in [-3, 3]. The same rX
            // and rZ feed both the warning circle and the projectile offset string, so the two
            // line up; for example, rX = 1.2 and rZ = -0.8 give the string "1.2|1.5|-0.8".
            float rX = RandomTool.Range(-3f, 3f);
            float rZ = RandomTool.Range(-3f, 3f);

            //看向主角
            rtnList.Add(new SkillTrigger_AimTarget(baseIndex++, skillBase,
               new SkillTriggerCondition_Time(0), true, true, 0, true));

            ////播放FX ——施法的特效
            rtnList.Add(new SkillTrigger_PlayFxAtAimPos(baseIndex++, skillBase,
                new SkillTriggerCondition_Time(0.5f), "CircleAtkWarnning",
                1f, new Vector3(rX, 1.5f, rZ), true, false, new Vector3(4f, 1, 4)));

            rtnList.Add(new SkillTrigger_PlayFxAtTargetIdPos(baseIndex++, skillBase,
                new SkillTriggerCondition_Time(0.5f), _dt.RuneFxData.Projectile, rX + "|1.5|" + rZ, false, 0f,
                _dt.RuneFxData.FxScale, 0f, true));

            //飞起来
            rtnList.Add(new SkillTrigger_Fly(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
                FlyType.DropDown, new FlyAction.FlyParam(_dt.Speed, _dt.Distance)));
            #endregion

            //碰撞器
            rtnList.Add(new SkillTrigger_CheckCollider(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
              SkillCollider.OnTriggerType.EnterAndStay,
              new int[] { (int)GameLayer.SelfTrigger, (int)GameLayer.Enemy_Trigger, (int)GameLayer.TotemEnemy_Trigger, (int)GameLayer.MapObstacle },
              (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999));

            //碰撞结算
            rtnList.Add(new SkillTrigger_Hit_Ground(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
                _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound));



            skillBase.SetTriggers(rtnList.ToArray());

            skillBase.SkillPerf = new SkillPerf_NextSkill(skillBase);

            // Staggers the six sub-skills by half a second each, so they start at 0, 0.5, 1.0,
            // 1.5, 2.0 and 2.5 s.
            skillBase.SetStartParam(i * 0.5f);

            rtnSkillBaseList.Add(skillBase);
        }

        return rtnSkillBaseList;
    }

    //初始化数据结构
    public override void InitConfig()
    {
        _id = ID;
        PointerDt pointerData = new PointerDt(PointerType.Fly, 30, 60);

        RuneFxData fxData = new RuneFxData("", "EvilMage_Skill1", "EvilMage_Skill1_1", 0f, 0f, "Skill3", "0|0|0", (int)(SkillTargetEnum.Self_35));
        // Set after construction, so it replaces whatever hit count the RuneFxData constructor
        // gave.
        fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1, 10, pointerData, fxData);

        //加入skill匹配字典(技能ID：配置)
        BaseMgrSingleton<ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);

        //添加skillconfig(技能ID：脚本逻辑，就是上面的GetFirstSkillBase)
        BaseMgrSingleton<ParseSkillTxt>.Instance.AddConfig(_id, this);
    }
}
