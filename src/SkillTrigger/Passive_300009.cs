/*
 * Defines passive 300009, which fires on ConditionType.DivisionSelf and deals attack-percent
 * damage over a TargetArea pointer of 400 and 0.5. InitConfig registers the rune data, calls
 * AddConfig, and adds the passive entry last. GetFirstSkillBase builds one sub-skill with three
 * triggers: a sound and an effect on the FxDelay timer, and a Division360UseBossHp step. That last
 * step waits on the sub-skill's Notify broadcast and is given monster ids {62, 62}, the value 4
 * and a fixed 0.5.
 */
using System.Collections.Generic;
using UnityEngine;
namespace SkillTrigger
{
    // 男滑溜黑洞技能140009
    public class Passive_300009 : SkillConfigBase_Abs
    {
        public Passive_300009()
        {
        }

        public override void InitConfig()
        {
            _id = "300009";

            //功能配置
            BuffRuneData buffRuneData = new BuffRuneData();

            //伤害范围
            PointerDt pointerDt = new PointerDt(PointerType.TargetArea, 400, 0.5F);

            //音效和特效
            RuneFxData runeFxData = new RuneFxData("", "", "", 0F, 0F, "", "0|2|0", 0, 1f);

            // FunctionType.Damage and DamageType.AttackPercent, together with the values 1 and
            // 999, set how the damage is calculated.
            _dt = new RuneSkillData(_id,
                             buffRuneData,
                             FunctionType.Damage, DamageType.AttackPercent, 1, 999,
                             pointerDt, runeFxData);

            //加入字典
            ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

            ParseSkillTxt.Instance.AddConfig(_id, this);

            //被动技能
            PassiveSkillConfig.PassiveConfigItem item = new PassiveSkillConfig.PassiveConfigItem(ConditionType.DivisionSelf, new SkillTriggerConditionBase(), _id, true);
            // A bare SkillTriggerConditionBase is used here where the 1000xx passives use the
            // no-parameter subclass.
            ParseSkillTxt.Instance.PassiveSkillConfig.Dic.Add(_id, item);
        }

        //被动技能效果
        public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
        {
            List<SubSkillBase> subSkillList = new List<SubSkillBase>();

            SubSkillBase subSkill = new SubSkillBase();
            // The sub-skill id gets the suffix "_1", for example "300009_1".
            subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "_1");
            subSkill.SetUseLimits(SubSkillBase.UseLimits.None);
            SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
            subSkill.SetSkillTarget(skillTarget);
            int triggerId = 1;
            // triggerId++ gives the three triggers ids 1, 2 and 3 in the order listed. The sound
            // is 3D and the effect is placed at BodyEffectRoot.
            subSkill.SetTriggers(
               new SkillTrigger_PlaySound(triggerId++, subSkill, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1, MgrMusic.SoundType.Sound3D),
               new SkillTrigger_PlayFx(triggerId++, subSkill, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.Cast, _dt.RuneFxData.Position, false, 0, _dt.FxScale, 0, true, BodyBips.BodyEffectRoot),
               new SkillTrigger_Division360UseBossHp(triggerId++, subSkill, new SkillTriggerCondition_Broadcast(subSkill.Notify), new int[] { 62, 62 }, 4, 0.5f)
                );
            // SkillPerf wraps the sub-skill only after its triggers are in place.
            subSkill.SkillPerf = new SkillPerfBase(subSkill);

            subSkillList.Add(subSkill);
            return subSkillList;
        }
    }
}
