/*
 * Defines a monster skill config that registers itself as a passive fired on the Reborn condition.
 * Its one sub-skill first checks a distance based on the caster's model radius. It then runs an
 * EatBuff trigger whose parameters come from the caster's monster table row. GetFirstSkillBase
 * reads the _dt that InitConfig assigns, so InitConfig has to run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillConfig_BuffAttach : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "200003";

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> firstList = new List<SubSkillBase>();
        SubSkillBase skillBase = new SubSkillBase();
        skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + "_1");
        skillBase.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero,
            "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false));
        int i = 1;
        // The distance grows with the caster's size: a model radius of 1 gives 1.5.
        float dis = ctrl.ppData.ModelRadius + 0.5f;
        // Trigger ids come from i++, so the distance check gets id 1 at time 0 and the EatBuff
        // trigger gets id 2.
        skillBase.SetTriggers(new SkillTrigger.SkillTriggerBase[]{
                        //判断距离
                        new SkillTrigger_CheckDistance(i++,skillBase,new SkillTrigger.SkillTriggerCondition_Time(0),
                        dis,0.01f,true),
                        //吃生效
                        new SkillTrigger_EatBuff(i++,skillBase,new SkillTrigger.SkillTriggerConditionBase(),GetParam(ctrl.ppData.MonsterId)),
                        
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
            PointerType.TargetArea, 0, 0.5f);

        RuneFxData FxData = new RuneFxData("",
             "",
             "", 0, 0, "", "0|0|0", 0);
        _dt = new RuneSkillData(_id, buffdt, FunctionType.Function, DamageType.AttackPercent,
       0, 0, pointerDt, FxData);
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
        // The passive entry ties this id to the Reborn condition, and the two registrations above
        // make the data and config reachable under the same id.
        SkillTrigger.ParseSkillTxt.Instance.PassiveSkillConfig.Dic.Add(_id, new PassiveSkillConfig.PassiveConfigItem(SkillTrigger.ConditionType.Reborn, new SkillTrigger.SkillTriggerConditionBase(), _id,true));
    }

    public int[] GetParam(int parentId)
    {
        // Returns null when the monster id has no table row; otherwise it returns the integers
        // parsed from the row's '|'-separated Extend field.
        MonsterData data = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(parentId);
        if (data != null)
        {
            return ValueParseTool.ToInts(data.Extend, '|');
        }
        return null;
    }
}
