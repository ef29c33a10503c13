/*
 * Configures a summoning skill. GetFirstSkillBase picks a monster id from the pipe-separated list
 * "1013|1014|1015|1016". It then builds one sub-skill that summons that monster once the
 * StartAttack animation finishes, along with an effect at the attack position. GetSkillMain wraps
 * this sub-skill in a SkillMain_Summon for the player found by owner id. It carries over the live
 * lists of any summon skill already active on that player, which GetSummonSkill finds by scanning
 * the active skills for this ID. InitConfig adds an ImmuneDeBuff effect for the attacker and
 * registers the config.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000080: SkillConfigBase_Abs
{
    public const string ID = "20000080";
    public Skill_20000080()
    {

    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        // This default is always replaced, because both branches below assign monsterId.
        int monsterId = ctrl.ppData.MonsterId;
        var skillMain = GetSummonSkill(ctrl);
        if (skillMain != null)
            monsterId = skillMain.GetRandomMonsterID("1013|1014|1015|1016");
        else
        {
            var monsterData1 = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(ctrl.ppData.MonsterId);
            var randomArr = ValueParseTool.ToInts("1013|1014|1015|1016", '|');
            // Range with int arguments excludes the maximum, so the index is 0 to Length - 1,
            // which here is 0 to 3.
            monsterId = randomArr[UnityEngine.Random.Range(0, randomArr.Length)];
        }
        var curSkillBases = new List<SubSkillBase>();
        var triCount = 1;

        SubSkillBase subSkill = new SubSkillBase();
        subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        subSkill.SetSkillTarget(skillTarget);
        subSkill.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_AttackMoveHolding(triCount++, subSkill, new SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlayAnimation(triCount++, subSkill, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),
            new SkillTrigger_EndTriggerForAni(triCount++, subSkill, new SkillTriggerCondition_Time(0), AnimaKey.EndAttack, true),
            new SkillTrigger_AimTarget(triCount++, subSkill, new SkillTriggerCondition_Time(0), true, false),
            new SkillTrigger_Summon4Boss(triCount++, subSkill, new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, AnimaKey.StartAttack), monsterId),
            new SkillTrigger_PlayFxAtAtkPos(triCount++, subSkill, new SkillTriggerCondition_Time(0), "KingMan_attack2_a", 2.5f, new Vector3(0, 0, 0), true, true, Vector3.one, false),
        });
        subSkill.SkillPerf = new SkillPerf_NextSkill(subSkill);
        curSkillBases.Add(subSkill);

        return curSkillBases;
    }

    //初始化
    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();
        buffData.SetFunctionBuff(new SkillEffect[] {
            new SkillEffect(){skillId=_id+"_"+(int)DeBuffIDEnum.CantBeSilenced,buffTarget=SkillEffect.BuffTargetType.Atker,effectType=SkillEffectType.ImmuneDeBuff,effectInterval=-1,effectTime =-1
            ,buffProbability=100,FxName = string.Empty,SuperpositionMax = 1}
        });
        PointerDt pointerDt = new PointerDt(PointerType.Appoint, 10, 100);
        RuneFxData fxData = new RuneFxData("", "", "", 0f, 0, "raise_dead", "0|0|0", 0, 1f);
        _dt = new RuneSkillData(_id, buffData, FunctionType.Function, DamageType.AttackPercent, 1, 5, pointerDt, fxData);
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }

    public override SkillMain GetSkillMain(string ownerId)
    {
        var ownerCtrl = RoomDataManager.instance.GetGamePlayer(ownerId);
        if (ownerCtrl != null)
        {
            List<string> liveList = new List<string>();
            List<string> livePlayerIdList = new List<string>();
            var skillMain = GetSummonSkill(ownerCtrl);
            // The lists are read from the old instance before Clear, so the new SkillMain_Summon
            // receives them. GetFirstSkillBase is evaluated as an argument below, so it runs after
            // this Clear.
            if (skillMain != null)
            {
                liveList = skillMain.liveList;
                livePlayerIdList = skillMain.livePlayerIdList;
                skillMain.Clear();
            }
            var summonMain = new SkillMain_Summon();
            summonMain.SummonInit(ownerCtrl, _dt.SkillId, GetFirstSkillBase(ownerCtrl),liveList, livePlayerIdList,false);
            
            summonMain.AddListener();
            return summonMain;
        }
        // If no player matches ownerId, no skill main is built and null is returned.
        return null;
    }

    public SkillMain_Summon GetSummonSkill(CharacterBaseCtrl _ctrl)
    {
        // Returns the first active skill with this ID whose SkillMain is not null, or null if none
        // matches. The direct cast throws InvalidCastException if that SkillMain is not a
        // SkillMain_Summon.
        for (int i = 0; i < _ctrl.SkillComponent.ActiveSkills.Count; i++)
        {
            if (_ctrl.SkillComponent.ActiveSkills[i].RuneSkillData.SkillId == ID)
            {
                if (_ctrl.SkillComponent.ActiveSkills[i].SkillMain != null)
                    return (SkillMain_Summon)_ctrl.SkillComponent.ActiveSkills[i].SkillMain;
            }
            
        }
        return null;
    }
}
