/*
 * Defines a monster skill config registered as a passive that fires on the BeKillByPlayer
 * condition. Its single sub-skill holds just a Division trigger, which receives integers read from
 * the caster's monster table row and the value 4. GetFirstSkillBase reads the _dt assigned in
 * InitConfig, so InitConfig must run before it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillConfig_BuffDrop : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "200002";

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> firstList = new List<SubSkillBase>();
        SubSkillBase skillBase = new SubSkillBase();
        skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + "_1");
        skillBase.SetUseLimits(SubSkillBase.UseLimits.None);
        skillBase.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero,
            "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false));
        int i = 1;
        // The Division trigger has a plain base condition rather than a timer or broadcast, and it
        // takes the Extend integers plus 4.
        skillBase.SetTriggers(new SkillTrigger.SkillTriggerBase[]{
                        //死亡生效
                        new SkillTrigger_Division(i++,skillBase,new SkillTrigger.SkillTriggerConditionBase(),GetDivisionParam(ctrl.ppData.MonsterId),4),
              });
        skillBase.SkillPerf = new SkillPerfBase(skillBase);
        firstList.Add(skillBase);
        return firstList;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffdt = new BuffRuneData();
        // This pointer is a self area with 400 and 0.5, the same values as the other
        // death-triggered config.
        PointerDt pointerDt = new PointerDt(
            PointerType.SelfArea, 400, 0.5f);

        RuneFxData FxData = new RuneFxData("",
             "",
             "", 0.5f, 0, "", "0|0|0", 1);
        _dt = new RuneSkillData(_id, buffdt, FunctionType.Function, DamageType.AttackPercent,
       0, 0, pointerDt, FxData);
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
        // Registers this id as a passive tied to BeKillByPlayer with a plain base condition.
        SkillTrigger.ParseSkillTxt.Instance.PassiveSkillConfig.Dic.Add(_id, new PassiveSkillConfig.PassiveConfigItem(SkillTrigger.ConditionType.BeKillByPlayer, new SkillTrigger.SkillTriggerConditionBase(), _id, true));
    }

    /// <summary>
    /// Yields null if the monster row is missing, so the Division trigger then receives null
    /// parameters; otherwise it returns the '|'-separated Extend integers.
    /// </summary>
    public int[] GetDivisionParam(int parentId)
    {
        MonsterData data = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(parentId);
        if (data != null)
        {
            return ValueParseTool.ToInts(data.Extend, '|');
        }
        return null;
    }
}
