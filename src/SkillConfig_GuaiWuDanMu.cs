/*
 * Configures an active monster skill with one sub-skill. It starts an AttackMoveHolding trigger at
 * time 0 and plays a sound after the effect delay. It then runs a Summon trigger fed by integers
 * from the caster's monster table row, with 0.3, sequential shooting and 90. InitConfig builds
 * _dt, sets it to ignore the initial cooldown and registers data and config under the id.
 * GetFirstSkillBase relies on that _dt.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillConfig_GuaiWuDanMu : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "20000003";

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> firstList = new List<SubSkillBase>();
        SubSkillBase skillBase = new SubSkillBase();
        skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero,
            "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        skillBase.SetSkillTarget(target);
        int j = 1;
        // Ids run 1 to 3 in list order. The Summon trigger uses a plain base condition rather than
        // the timers the first two use.
        skillBase.SetTriggers(new SkillTrigger.SkillTriggerBase[]{
                        new SkillTrigger_AttackMoveHolding(j++,skillBase,new SkillTrigger.SkillTriggerCondition_Time(0),true,true,true),
                        new SkillTrigger_PlaySound(j++,skillBase,new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay),
                        _dt.RuneFxData.FxSound),
                        new SkillTrigger_Summon(j++,skillBase,new SkillTrigger.SkillTriggerConditionBase(),GetSummonParam(ctrl.ppData.MonsterId),0.3f ,SkillTrigger_Summon.ShotType.Sequence,90),
              });
        skillBase.SkillPerf = new SkillPerf_NextSkill(skillBase);
        firstList.Add(skillBase);
        return firstList;
    }

    /// <summary>
    /// Returns null when the monster row is missing, in which case Summon gets null parameters;
    /// otherwise it returns the '|'-separated Extend integers.
    /// </summary>
    public int[] GetSummonParam(int parentId)
    {
        MonsterData data = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(parentId);
        if (data != null)
        {
            return ValueParseTool.ToInts(data.Extend, '|');
        }
        return null;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffdt = new BuffRuneData();
        PointerDt pointerDt = new PointerDt(
            PointerType.Appoint, 2, 100);

        RuneFxData FxData = new RuneFxData("Jump_001",
             "",
             "", 0, 0, "2", "0|0|0", 0);
        _dt = new RuneSkillData(_id, buffdt, FunctionType.Function, DamageType.AttackPercent,
        1, 5, pointerDt, FxData);
        _dt.IgnoreInitCd = true;
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
