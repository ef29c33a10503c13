/*
 * Defines a monster skill registered as a passive that fires on BeKillByPlayer. Its sub-skill
 * holds movement, then plays a sound and the cast effect after the same FxDelay. It runs a
 * Division trigger with the value 2 once the sub-skill broadcasts through its Notify. The Division
 * parameters come from the caster's monster table row. InitConfig must run first because
 * GetFirstSkillBase reads _dt.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillConfig_SiWangFenLie : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "200001";

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> firstList = new List<SubSkillBase>();
        SubSkillBase skillBase = new SubSkillBase();
        skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + "_1");
        skillBase.SetUseLimits(SubSkillBase.UseLimits.None);
        skillBase.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero,
            "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false));
        int i = 1;
        // Ids run 1 to 4 in list order. Sound and cast effect share the FxDelay timer, so they
        // start together, and Division waits for the Notify broadcast instead of a time.
        skillBase.SetTriggers(new SkillTrigger.SkillTriggerBase[]{
                //攻击警惕
                new SkillTrigger_AttackMoveHolding(i++,skillBase,new SkillTrigger.SkillTriggerCondition_Time(0),true,true,true),
                new SkillTrigger_PlaySound(i++,skillBase,new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay),
                _dt.RuneFxData.FxSound),
                new SkillTrigger_PlayFx(i++,skillBase,new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay),_dt.RuneFxData.Cast,_dt.RuneFxData.Position,false,0,_dt.FxScale,0,true,
                         BodyBips.BodyEffectRoot),
              //死亡生效
              new SkillTrigger_Division(i++,skillBase,new SkillTrigger.SkillTriggerCondition_Broadcast( skillBase.Notify),GetDivisionParam(ctrl.ppData.MonsterId),2),
              });
        skillBase.SkillPerf = new SkillPerfBase(skillBase);
        firstList.Add(skillBase);
        return firstList;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffdt = new BuffRuneData();
        PointerDt pointerDt = new PointerDt(
            PointerType.SelfArea, 400, 0.5f);

        RuneFxData FxData = new RuneFxData("109021",
             "",
             "", 0.5f, 0, "", "0|0|0", 1);
        _dt = new RuneSkillData(_id, buffdt, FunctionType.Function, DamageType.AttackPercent,
       0, 0, pointerDt, FxData);
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
        // The passive entry ties this id to BeKillByPlayer with a plain base condition, as in the
        // other death-triggered config.
        SkillTrigger.ParseSkillTxt.Instance.PassiveSkillConfig.Dic.Add(_id, new PassiveSkillConfig.PassiveConfigItem(SkillTrigger.ConditionType.BeKillByPlayer, new SkillTrigger.SkillTriggerConditionBase(), _id, true));
    }

    /// <summary>
    /// Null when the monster row is missing, so Division then gets null parameters; otherwise it
    /// returns the '|'-separated Extend integers.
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
