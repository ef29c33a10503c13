/*
 * Builds a three-stage skill. A first sub-skill holds movement, plays a sound and an effect at the
 * target position, then jumps. A second-stage sub-skill checks distance and strikes. Six more
 * sub-skills each fly in a line and damage enemies their collider reports. GetFirstSkillBase reads
 * _dt, which InitConfig assigns and registers with ParseSkillTxt, so InitConfig has to have run
 * before a chain is built. The first sub-skill reaches the other seven only through its
 * SkillPerf_NextSkill, which receives them as one array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000081 : SkillConfigBase_Abs
{
    /// <summary>
    /// Key under which InitConfig registers both the data and this config in ParseSkillTxt.
    /// </summary>
    public const string ID = "20000081";
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();

        SubSkillBase skill1 = new SubSkillBase();
        skill1.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        skill1.SetSkillTarget(skillTarget);
        int index = 1;
        // Trigger ids come from index++, so these four triggers get 1 to 4 in list order.
        skill1.SetTriggers(
            new SkillTrigger_AttackMoveHolding(index++, skill1, new SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlaySound(index++, skill1, new SkillTriggerCondition_Time(_dt.RuneFxData.Delay), _dt.RuneFxData.FxSound, 1, MgrMusic.SoundType.Sound3D),
            new SkillTrigger_PlayFxAtTargetPos(index++, skill1, new SkillTriggerConditionBase(), _dt.RuneFxData.Cast, _dt.RuneFxData.Position, false, 0, _dt.FxScale, 0, false),
            new SkillTrigger_JumpIgnoreTerrain(index++, skill1, new SkillTriggerConditionBase(), _dt.RuneFxData.FxDelay, _dt.InitSpeed, 12)
            );
        // The performer has to exist here because SetNextSkill is called on it at the end of the
        // method, once all follow-ups are built.
        skill1.SkillPerf = new SkillPerf_NextSkill(skill1);
        //创建下一阶子技能

        SubSkillBase skill2 = new SubSkillBase();
        skill2.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
        skill2.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy, false));
        // index2 is shared by the second-stage sub-skill and all six projectiles, so ids keep
        // climbing: 1 to 4 here, then 5 to 9 for the first projectile, up to 30 to 34 for the
        // sixth.
        int index2 = 1;
        float delay = 0;
        // The second stage always targets enemies, unlike the first, whose target type is cast
        // from RuneFxData.
        skill2.SetTriggers(new SkillTrigger_PlaySound(index2++, skill2, new SkillTriggerCondition_Time(delay), "", 1, MgrMusic.SoundType.Sound3D),
            new SkillTrigger_PlayFx(index2++, skill2, new SkillTriggerCondition_Time(delay), "109026_a_1", "0|0|0", false, 1.3f, 1, 0, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_CheckDistance(index2++, skill2, new SkillTriggerCondition_Time(0), 3, 0.00001f, false),
            new SkillTrigger_Hit(index2++, skill2, new SkillTriggerCondition_Broadcast(skill2.Notify), DamageType.AttackPercent,
                1,
                1, _dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot)
            );
        skill2.SkillPerf = new SkillPerfBase(skill2);

        int rootCount = 6;//伤害子弹的基础数量
        // One slot for the second-stage sub-skill plus one per projectile, so 7 slots with
        // rootCount 6.
        SubSkillBase[] next = new SubSkillBase[rootCount + 1];
        next[0] = skill2;
        // Integer division: 360 / 6 gives 60.
        int angle = 360 / rootCount;
        // Chosen once per cast and added to every projectile's value, so all six share the same
        // extra 0 or 45.
        int fanTurn = RandomTool.Range(0, 2) == 1 ? 45 : 0;
        for (int i = 0; i < rootCount; i++)
        {
            SubSkillBase skill3 = new SubSkillBase();
            // Adds Vector3.up scaled by angle * i + fanTurn to the forward vector; for i = 2 with
            // fanTurn 45 that scale is 165.
            Vector3 dir = ctrl.transform.forward + (Vector3.up * (angle * i + fanTurn));
            skill3.Init(ctrl, _dt.SkillId, _dt.SkillId + "3");
            skill3.SetSkillTarget(new SkillTarget(dir, Vector3.zero, "0", SkillTargetEnum.Enemy, false));
            // Each projectile plays its effect, flies in a line and checks colliders against the
            // array 12, 19, 20; its Hit fires on its own Notify broadcast.
            skill3.SetTriggers(
                new SkillTrigger_PlaySound(index2++, skill3, new SkillTriggerConditionBase(), "", 1, MgrMusic.SoundType.Sound3D),
                           new SkillTrigger_PlayFx(index2++, skill3, new SkillTriggerConditionBase(), "109026_a_2", "0|0|0", false, 0, 1, 0, true, BodyBips.BodyEffectRoot),
                           new SkillTrigger_Fly(index2++, skill3, new SkillTriggerConditionBase(), FlyType.Line, new FlyAction.FlyParam(20, 20), 0f, true, false),
                           new SkillTrigger_CheckCollider(index2++, skill3, new SkillTriggerConditionBase(), SkillCollider.OnTriggerType.EnterAndStay,
                                             new int[] { 12, 19, 20 }, SkillTargetEnum.Enemy, 0.2f, 0, false),
                           new SkillTrigger_Hit(index2++, skill3, new SkillTriggerCondition_Broadcast(skill3.Notify), _dt.DamageType, _dt.Damage,
                                                              999, "109026_2_hit", new SkillEffect[0], "", BodyBips.BodySurroundRoot)
                           );
            skill3.SkillPerf = new SkillPerfBase(skill3);
            // Slot i + 1 because slot 0 already holds the second-stage sub-skill.
            next[i + 1] = skill3;
        }
        skill1.SkillPerf.SetNextSkill(next);
        // Only skill1 is returned; the seven follow-ups are reached through its performer.
        list.Add(skill1);
        return list;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffRuneData = new BuffRuneData();
        PointerDt pointerDt = new PointerDt(PointerType.Appoint, 1f, 100f);//指针数据
        RuneFxData runeFxData = new RuneFxData("109026_a", "", "", 0.5f, 0.5f, "2", "0|1|0");//特效数据
        _dt = new RuneSkillData(_id, buffRuneData, FunctionType.Function, DamageType.AttackPercent, 1, 6, pointerDt, runeFxData);
        _dt.IgnoreInitCd = true;
        // The data is registered under _id before the config itself is added.
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
