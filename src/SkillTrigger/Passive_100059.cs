/*
 * Defines passive 100059, which has no functional buffs and fires on
 * ConditionType.KillPlayerBy100058; Passive_100058 grants it through its AddPassiveSkill effect.
 * InitConfig registers empty rune data under this id. GetFirstSkillBase builds one sub-skill by
 * hand instead of using NormalPassiveProperty. That sub-skill's only trigger is a timed use-skill
 * step for "20000062", the active skill that 100058 also adds.
 */
using System.Collections.Generic;
using UnityEngine;

 
namespace SkillTrigger
{
    /// <summary>
    /// 变身技能监听自爆式击杀事件
    /// </summary>
    public class Passive_100059 : SkillConfigBase_Abs
    {
        public Passive_100059()
        { }

        public override void InitConfig()
        {
            _id = "100059";

            //功能配置
            BuffRuneData buffRuneData = new BuffRuneData();
           
            //伤害范围
            PointerDt pointerDt = new PointerDt(PointerType.Appoint, 0);

            //音效和特效
            RuneFxData runeFxData = new RuneFxData("", "", "", 0F, 0F, "", "0|0|0", 0, 1f);

            // The rune data is built from an empty BuffRuneData, so none of the effects behind
            // this passive come from buffs.
            _dt = new RuneSkillData(_id,
                             buffRuneData,
                             FunctionType.Function, DamageType.Fixed, 0, 0,
                             pointerDt, runeFxData);

            //加入字典
            ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

            //被动技能
            SkillTriggerCondition_NoParam condition = new SkillTriggerCondition_NoParam(100);
            // ConditionType.KillPlayerBy100058 ties the trigger to the 100058 family rather than
            // to Reborn.
            PassiveSkillConfig.PassiveConfigItem item = new PassiveSkillConfig.PassiveConfigItem(ConditionType.KillPlayerBy100058, condition, _id, true);
            ParseSkillTxt.Instance.PassiveSkillConfig.Dic.Add(_id, item);

            //加入字典
            ParseSkillTxt.Instance.AddConfig(_id, this);
        }

        public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
        {
            List<SubSkillBase> subSkillList = new List<SubSkillBase>();
            SubSkillBase subSkill = new SubSkillBase();
             
            subSkill.SetUseLimits(SubSkillBase.UseLimits.None);
            // The target kind comes from RuneFxData.SkillTarget cast to SkillTargetEnum, with both
            // position vectors at zero and target id "0".
            SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
            subSkill.SetSkillTarget(skillTarget);
            // The sub-skill id is the skill id plus "1"; if SkillId holds the 100059 passed to
            // RuneSkillData, the result is "1000591".
            subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId+"1");
            List<SkillTriggerBase> triggerList = new List<SkillTriggerBase>();
            int triggerId = 0;
            // A single trigger with id 0 uses skill "20000062" after the time condition built from
            // RuneFxData.FxDelay is met.
            triggerList.Add(new SkillTrigger_UseSkill(triggerId, subSkill, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), "20000062"));

            subSkill.SetTriggers(triggerList.ToArray());
            // SkillPerf is attached after the triggers are set, wrapping the fully configured
            // sub-skill.
            subSkill.SkillPerf = new SkillPerfBase(subSkill);
            subSkillList.Add(subSkill);
            return subSkillList;
        }
    }

}
