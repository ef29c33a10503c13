/*
 * Defines passive 300012, which pairs with 300011 the way 300010 pairs with 300009. Registration
 * and the sound and effect triggers are the same, but the split step uses monster ids {1023, 1023}
 * and a ratio computed when the sub-skill is built. GetFirstSkillBase adds 2 for each monster-team
 * player whose MonsterId is 1022 and passes 1f divided by the total. The result therefore tracks
 * the room's roster only at build time.
 */
using System.Collections.Generic;
using UnityEngine;
namespace SkillTrigger
{
    // 滑溜黑洞技能140012
    public class Passive_300012 : SkillConfigBase_Abs
    {
        public Passive_300012()
        {
        }

        public override void InitConfig()
        {
            _id = "300012";

            //功能配置
            BuffRuneData buffRuneData = new BuffRuneData();
            //伤害范围
            PointerDt pointerDt = new PointerDt(PointerType.TargetArea, 400, 0.5F);

            //音效和特效
            RuneFxData runeFxData2 = new RuneFxData("", "", "", 0F, 0F, "", "0|2|0", 0, 1f);
            // Rune data are built as in 300011: attack-percent damage with 1 and 999 over a
            // TargetArea pointer of 400 and 0.5.
            _dt = new RuneSkillData(_id,
                             buffRuneData,
                             FunctionType.Damage, DamageType.AttackPercent, 1, 999,
                             pointerDt, runeFxData2);

            //加入字典
            ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

            ParseSkillTxt.Instance.AddConfig(_id, this);

            //被动技能
            PassiveSkillConfig.PassiveConfigItem item = new PassiveSkillConfig.PassiveConfigItem(ConditionType.DivisionSelf, new SkillTriggerConditionBase(), _id, true);
            // The passive is registered on ConditionType.DivisionSelf with a plain
            // SkillTriggerConditionBase, after AddConfig.
            ParseSkillTxt.Instance.PassiveSkillConfig.Dic.Add(_id, item);
        }

        //被动技能效果
        public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
        {
            List<SubSkillBase> subSkillList = new List<SubSkillBase>();

            SubSkillBase subSkill = new SubSkillBase();
            // The sub-skill id carries the suffix "_1", for example "300012_1".
            subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "_1");
            subSkill.SetUseLimits(SubSkillBase.UseLimits.None);
            SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
            subSkill.SetSkillTarget(skillTarget);

            // The monster team is read fresh on every call, so the count reflects the roster at
            // the moment the sub-skill is built.
            List<PlayerCtrl> teamPlayers = RoomDataManager.instance.GetTeamPlayerCtrl(RoomDataManager.MonsterTeam);
            int cnt = teamPlayers.Count;
            int userNum = 0;

            for (int i = 0; i < cnt; i++)
            {
                // Only players with MonsterId 1022 count, and each adds 2. Two matches, for
                // example, give a userNum of 4.
                if (teamPlayers[i].ppData.MonsterId == 1022)
                {
                    userNum = userNum + 2;
                }
            }
            int triggerId = 1;
            // Trigger ids are 1, 2 and 3. With userNum 4 the ratio is 1f/4 = 0.25, and one match
            // gives 0.5, the fixed value in 300011. With no match userNum is 0, and 1f/0 evaluates
            // to positive infinity without an exception.
            subSkill.SetTriggers(
                new SkillTrigger_PlaySound(triggerId++, subSkill, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1, MgrMusic.SoundType.Sound3D),
                new SkillTrigger_PlayFx(triggerId++, subSkill, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.Cast, _dt.RuneFxData.Position, false, 0, _dt.FxScale, 0, true, BodyBips.BodyEffectRoot),
                new SkillTrigger_Division360UseBossHp(triggerId++, subSkill, new SkillTriggerCondition_Broadcast(subSkill.Notify), new int[] { 1023, 1023 }, 4, (1f / userNum))
        );
            // SkillPerf wraps the finished sub-skill before it is returned in a one-element list.
            subSkill.SkillPerf = new SkillPerfBase(subSkill);
            subSkillList.Add(subSkill);
            return subSkillList;
        }
    }
}
