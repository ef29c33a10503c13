/*
 * Builds a single sub-skill that holds movement, plays a sound and summons from a list stored on
 * the caster's monster record. GetSummonParam looks up the caster's MonsterId in the
 * RefMonsterList table. It parses that record's Extend field with ValueParseTool.ToInts, using '|'
 * as the separator. When no record is found it returns null. The result goes straight into
 * SkillTrigger_Summon.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000083 : SkillConfigBase_Abs
{
    public const string ID = "20000083";
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();

        SubSkillBase skill1 = new SubSkillBase();
        skill1.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        skill1.SetSkillTarget(skillTarget);
        int index = 1;
        skill1.SetTriggers(
            new SkillTrigger_AttackMoveHolding(index++, skill1, new SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlaySound(index++, skill1, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1, MgrMusic.SoundType.Sound3D),
            new SkillTrigger_Summon(index++, skill1, new SkillTriggerConditionBase(), GetSummonParam(ctrl.ppData.MonsterId), 0.15f, SkillTrigger_Summon.ShotType.Sequence, 90f)
            );
        // No next-skill array is set on this performer, so the chain ends with this sub-skill.
        skill1.SkillPerf = new SkillPerf_NextSkill(skill1);
        list.Add(skill1);

        return list;
    }

    public int[] GetSummonParam(int parentId)
    {
        MonsterData monsterData = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(parentId);
        if (monsterData != null)
        {
            return ValueParseTool.ToInts(monsterData.Extend, '|');
        }
        // Null when the id has no monster record; GetFirstSkillBase passes the result on as it is.
        return null;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffRuneData = new BuffRuneData();
        PointerDt pointerDt = new PointerDt(PointerType.Appoint, 2f, 100f);//指针数据
        RuneFxData runeFxData = new RuneFxData("Jump_001", "", "", 0, 0, "2", "0|0|0");//特效数据
        // _dt is assigned here, and GetFirstSkillBase reads it for the sound and the target type.
        _dt = new RuneSkillData(_id, buffRuneData, FunctionType.Function, DamageType.AttackPercent, 1, 5, pointerDt, runeFxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
