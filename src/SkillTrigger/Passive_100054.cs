/*
 * Registers passive skill 100054 the same way as its siblings: a single attacker-targeted
 * AddActiveSkill effect for object "20000058" with probability 100 and cap 1. InitConfig stores it
 * in RuneSkillDic, the passive table and the config map under one id. GetFirstSkillBase turns the
 * stored _dt into sub-skills through NormalPassiveProperty.
 */
using System.Collections.Generic;
using UnityEngine;
namespace SkillTrigger
{
    //锋锐觉醒2
    public class Passive_100054 : SkillConfigBase_Abs
    {
        public Passive_100054()
        { }

        public override void InitConfig()
        {
            _id = "100054";

            //功能配置
            BuffRuneData buffRuneData = new BuffRuneData();
            buffRuneData.SetFunctionBuff(new SkillEffect[]{

            new SkillEffect
            {
                buffTarget = SkillEffect.BuffTargetType.Atker,
                effectType =SkillEffectType.AddActiveSkill,
                effectTime=-1,
                effectInterval=-1,
                effectValue =1,
                buffProbability = 100,
                SuperpositionMax = 1,
                FxName =string.Empty,
                ObjStr = "20000058"}

            });

            //伤害范围
            PointerDt pointerDt = new PointerDt(PointerType.Appoint, 0);

            //音效和特效
            RuneFxData runeFxData = new RuneFxData("", "", "", 0F, 0F, "", "0|0|0", 1, 1f);

            _dt = new RuneSkillData(_id,
                             buffRuneData,
                             FunctionType.Function, DamageType.Fixed, 0, 0,
                             pointerDt, runeFxData);

            //加入字典
            ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

            //被动技能
            SkillTriggerCondition_NoParam condition = new SkillTriggerCondition_NoParam(100);
            // The passive is keyed on ConditionType.Reborn, and the no-parameter condition is
            // built with 100. RuneSkillDic, the passive Dic and AddConfig share _id as their key,
            // so changing it in one place means changing it in all three.
            PassiveSkillConfig.PassiveConfigItem item = new PassiveSkillConfig.PassiveConfigItem(ConditionType.Reborn, condition, _id, true);
            ParseSkillTxt.Instance.PassiveSkillConfig.Dic.Add(_id, item);

            //加入字典
            ParseSkillTxt.Instance.AddConfig(_id, this);
        }

        public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
        {
            // Depends on _dt from InitConfig, so configuration must be initialised before
            // sub-skills are built.
            return SkillConfigTools.NormalPassiveProperty(_dt, ctrl);
        }
    }
}
