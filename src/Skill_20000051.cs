/*
 * Sets up a skill that summons one monster with a random id from 53, 54, 55 and 56. InitConfig
 * builds the skill data, including a buff that makes the caster immune to silencing, and registers
 * it with ParseSkillTxt. GetSkillMain then wraps the sub-skill from GetFirstSkillBase in a new
 * SkillMain_Summon. If a summon from this skill is already active on the owner, its liveList and
 * livePlayerIdList carry over and the old instance is cleared. InitConfig must run first, because
 * every other method reads _dt.
 */
using UnityEngine;
using System.Collections.Generic;
using SkillTrigger;

public class Skill_20000051 : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "20000051";

    public Skill_20000051()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        int monsterId = ctrl.ppData.MonsterId;
        // GetSummonSkill returns null when none of the caster's active skills is this skill with a
        // SkillMain attached.
        SkillMain_Summon summon = GetSummonSkill(ctrl);
        if (null != summon)
        {
            // When a summon is already active, the pick goes through that instance so its own
            // selection rule applies to the same id list.
            monsterId = summon.GetRandomMonsterID("53|54|55|56");
        }
        else
        {
            var d = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(ctrl.ppData.MonsterId);
            var roomMonsterBaseId = ValueParseTool.ToInts("53|54|55|56", '|');

            // With int arguments, Random.Range leaves out its upper bound, so the index is 0 to 3
            // and any of 53, 54, 55 and 56 can be chosen.
            monsterId = roomMonsterBaseId[Random.Range(0, roomMonsterBaseId.Length)];
        }

        List<SubSkillBase> skillList = new List<SubSkillBase>();

        //召唤
        SubSkillBase SummonSkill = new SubSkillBase();
        // The sub-skill id is the skill id followed by "1", here "200000511".
        SummonSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var target = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        SummonSkill.SetSkillTarget(target);
        int idx = 1;
        // The ids are handed out 1 to 6 in list order through idx++. The summon trigger waits on
        // the "StartAttack" animation condition, while the others use time conditions.
        SummonSkill.SetTriggers(new SkillTrigger.SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(idx++,SummonSkill,new SkillTrigger.SkillTriggerCondition_Time(0f),true,true,true),
            new SkillTrigger_PlayAnimation(idx++,SummonSkill,new SkillTrigger.SkillTriggerCondition_Time(0f),_dt.RuneFxData.Animation),            
            new SkillTrigger_EndTriggerForAni(idx++,SummonSkill,new SkillTrigger.SkillTriggerCondition_Time(),"EndAttack",true),
            new SkillTrigger_AimTarget(idx++,SummonSkill,new SkillTrigger.SkillTriggerCondition_Time(),true),
            new SkillTrigger_Summon4Boss(idx++,SummonSkill,new SkillTrigger.SkillTriggerCondition_AnimaFinish(SummonSkill.Ctrl,"StartAttack"),monsterId), 
            new SkillTrigger_PlayFxAtAtkPos(idx++,SummonSkill,new SkillTrigger.SkillTriggerCondition_Time(0f),"KingMan_attack2",2.5f,new Vector3(0f,0f,0f),true,true,Vector3.one,false),
        });
        SummonSkill.SkillPerf = new SkillPerf_NextSkill(SummonSkill);
        skillList.Add(SummonSkill);

        return skillList;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();
        var skillEffect = new SkillEffect();
        // The buff id joins the skill id, an underscore and the integer value of CantBeSilenced.
        skillEffect.skillId = _id + "_" + (int)DeBuffIDEnum.CantBeSilenced;
        skillEffect.buffTarget = SkillEffect.BuffTargetType.Atker;
        skillEffect.effectType = SkillEffectType.ImmuneDeBuff;
        skillEffect.effectInterval = -1f;
        skillEffect.effectTime = -1f;
        skillEffect.buffProbability = 100f;
        skillEffect.FxName = string.Empty;
        skillEffect.SuperpositionMax = 1;
        buffData.SetFunctionBuff(new SkillEffect[]
        {
            skillEffect
        });
        PointerDt pointDt = new PointerDt(PointerType.Appoint, 10f, 100f);
        RuneFxData fx = new RuneFxData("", "", "", 0f, 0f, "raise_dead", "0|0|0", 0);
        _dt = new RuneSkillData(_id, buffData, FunctionType.Function, DamageType.AttackPercent, 1f, 10f, pointDt, fx);
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }

    public override SkillMain GetSkillMain(string ownerId)
    {
        // With no player for ownerId, the method returns null and builds nothing.
        var ctrl = RoomDataManager.instance.GetGamePlayer(ownerId);
        if (null != ctrl)
        {
            var summon = GetSummonSkill(ctrl);
            List<string> liveList = new List<string>();
            List<string> livePlayerIdList = new List<string>();
            if (null != summon)
            {
                // The list references are read before summon.Clear() runs, so the new
                // SkillMain_Summon starts from the previous instance's lists and not from empty
                // ones.
                liveList = summon.liveList;
                livePlayerIdList = summon.livePlayerIdList;
                summon.Clear();
            }
            SkillMain_Summon skillMain = new SkillMain_Summon();
            skillMain.SummonInit(ctrl, _dt.SkillId, GetFirstSkillBase(ctrl), liveList, livePlayerIdList,false);
            // AddListener is called only after SummonInit has set up the new instance.
            skillMain.AddListener();
            return skillMain;
        }
        return null;
    }

    public SkillMain_Summon GetSummonSkill(CharacterBaseCtrl _ctrl)
    {
        // The first matching entry wins. The cast throws InvalidCastException if that entry's
        // SkillMain is not a SkillMain_Summon.
        for (int i = 0; i < _ctrl.SkillComponent.ActiveSkills.Count; i++)
        {
            if (_ctrl.SkillComponent.ActiveSkills[i].RuneSkillData.SkillId == ID
                && _ctrl.SkillComponent.ActiveSkills[i].SkillMain != null)
                return (SkillMain_Summon)_ctrl.SkillComponent.ActiveSkills[i].SkillMain;
        }
        return null;
    }
}
