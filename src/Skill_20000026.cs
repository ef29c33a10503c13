/*
 * Defines rune skill 20000026 as three sub-skills started 0.3 s apart. Each places a projectile by
 * the search type set in InitConfig, using the offset string 0|30|0, and lets it drop while
 * following. The impact effect, collider and hit are tied to the sub-skill's Notify broadcast.
 * After each sub-skill is built, AddChild attaches a follow-up sub-skill through the parent's
 * SkillPerf; the follow-up plays one more effect on the caster's effect root. InitConfig fills _dt
 * with a random search type and registers it with ParseSkillTxt, and both GetFirstSkillBase and
 * AddChild read that _dt.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000026 : SkillConfigBase_Abs
{
    //ID
    public const string ID = "20000026";
    //constructor
    public Skill_20000026() { }

    //override base function
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> rtnSkillBaseList = new List<SubSkillBase>();
        // Not reset per pass: the first sub-skill uses indices 1 to 7, and each later one adds six
        // more.
        int baseIndex = 1;

        int skillCount = 3;// 符文类技能数量不能大于标记位

        for (int i = 0; i < skillCount; i++)
        {
            SubSkillBase skillBase = new SubSkillBase();
            skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + i);

            //目标判定
            SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero,
                "0", (SkillTargetEnum)(_dt.RuneFxData.SkillTarget), false);

            skillBase.SetSkillTarget(skillTarget);

            List<SkillTriggerBase> rtnList = new List<SkillTriggerBase>();

            #region 施加子弹

            // The cast sound is added only for the first sub-skill.
            if (i == 0)
            {
                rtnList.Add(new SkillTrigger_PlaySound(baseIndex++, skillBase,
                    new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1, MgrMusic.SoundType.Sound3D));
            }

            rtnList.Add(new SkillTrigger_PlayCastFx(baseIndex++, skillBase,
                    new SkillTriggerCondition_Time(0), _dt.RuneFxData.Cast, Vector3.up, false, 1));

            rtnList.Add(new SkillTrigger_PlayFxBySearchType(baseIndex++, skillBase,
                new SkillTriggerCondition_Time(0f), _dt.RuneFxData.Projectile, "0|30|0", false, 0,
                _dt.RuneFxData.FxScale, 0f, false, true));
            #endregion

            // Waits on the same Notify broadcast as the fall, so the SB1_002 effect, raised 3
            // units above the initial position, does not play at cast time.
            rtnList.Add(new SkillTrigger_PlayFxAtInitPos(baseIndex++, skillBase,
               new SkillTriggerCondition_Broadcast(skillBase.Notify), "SB1_002", 1f, Vector3.up * 3f, false, _dt.RuneFxData.FxScale));


            //飞起来
            rtnList.Add(new SkillTrigger_Fly(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
               FlyType.DropFollow, new FlyAction.FlyParam_DropFollow(_dt.Speed, _dt.Distance, new Vector3(90, -180, -180)), 0.2f));
            //碰撞器
            rtnList.Add(new SkillTrigger_CheckCollider(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
              SkillCollider.OnTriggerType.EnterAndStay,
              new int[] { (int)GameLayer.SelfTrigger, (int)GameLayer.Enemy_Trigger, (int)GameLayer.TotemEnemy_Trigger },
              (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999));

            //碰撞结算
            rtnList.Add(new SkillTrigger_Hit(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
                _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot));



            skillBase.SetTriggers(rtnList.ToArray());
            // Must be assigned before AddChild below, because AddChild calls
            // parent.SkillPerf.SetNextSkill. Swapping the two lines would hand the child to
            // whatever SkillPerf held before.
            skillBase.SkillPerf = new SkillPerfBase_DelayByFx(skillBase, 3, "");

            // The three sub-skills start at 0, 0.3 and 0.6 s.
            skillBase.SetStartParam(i * 0.3f);
            AddChild(skillBase.Ctrl, skillBase);

            rtnSkillBaseList.Add(skillBase);
        }



        return rtnSkillBaseList;
    }

    //追加
    private void AddChild(CharacterBaseCtrl ctrl, SubSkillBase parent)
    {
        SubSkillBase childSkill = new SubSkillBase();

        //目标判定
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero,
            "0", (SkillTargetEnum)(_dt.RuneFxData.SkillTarget), false);

        childSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "_1");

        parent.SetSkillTarget(skillTarget);

        List<SkillTriggerBase> childList = new List<SkillTriggerBase>();

        // Child indices start at 0, independent of the parent's baseIndex sequence.
        int childIndex = 0;

        #region <<<<<<<<<<子弹追加
        // The child's only trigger plays SB1_004_a at zero offset on the body effect root, at time
        // 0 of the child.
        childList.Add(new SkillTrigger_PlayFx(childIndex++, childSkill,
           new SkillTriggerCondition_Time(0), "SB1_004_a", "0|0|0", false, 1, _dt.RuneFxData.FxScale, 0f, false, BodyBips.BodyEffectRoot));

        #endregion

        childSkill.SetTriggers(childList.ToArray());

        //子弹开始执行
        parent.SkillPerf.SetNextSkill(new SubSkillBase[] { childSkill });
        childSkill.SkillPerf = new SkillPerfSpecial_NextSkill(childSkill, "");
    }
    //初始化数据结构
    public override void InitConfig()
    {
        _id = ID;
        PointerDt pointerData = new PointerDt(PointerType.Fly, 100, 60);

        RuneFxData fxData = new RuneFxData("", "SB1_001", "", 0f, 0f, "Skill3", "0|0|0", (int)(SkillTargetEnum.Self_35));
        fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 5, 3, pointerData, fxData);
        //攻击自身的时候，特殊技能的攻击方式另当别论
        _dt.SearchType = RuneSkillData.SearchEnemyType.Random;

        //加入skill匹配字典(技能ID：配置)
        BaseMgrSingleton<ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);

        //添加skillconfig(技能ID：脚本逻辑，就是上面的GetFirstSkillBase)
        BaseMgrSingleton<ParseSkillTxt>.Instance.AddConfig(_id, this);
    }
}
