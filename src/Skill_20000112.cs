/*
 * Configures a skill on top of Skill_20000075 and overrides GetNextSkill to build one follow-up
 * sub-skill. At time 0 that sub-skill plays "109058_1_1_a" at "0|0.5|0". Its collider checks and
 * hits, driven by its own Notify broadcasts, take the target kind, damage type, damage, hit count,
 * hit effect and hit sound from _dt. InitConfig must have set _dt before the override runs.
 */
using SkillTrigger;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 霜冰魔女第二步小冰环
/// </summary>
public class Skill_20000112 : Skill_20000075
{
    public Skill_20000112()
    {
    }
    protected override SubSkillBase[] GetNextSkill(SubSkillBase parent, CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> result = new List<SubSkillBase>();

        var ssb1 = new SubSkillBase(false);
        // The suffix joins "_" and 2 as text, giving the id "20000112_2".
        ssb1.Init(ctrl, _dt.SkillId, _dt.SkillId + "_" + 2);
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)(_dt.RuneFxData.SkillTarget));
        ssb1.SetSkillTarget(skillTarget);
        ssb1.SetSkillTarget(skillTarget);

        List<SkillTriggerBase> triggers = new List<SkillTriggerBase>();
        // The count starts at 0 with pre-increment, so the three triggers are still numbered 1 to
        // 3.
        int triggerIndex = 0;
        triggers.Add(new SkillTrigger_PlayFx(++triggerIndex, ssb1,
            new SkillTriggerCondition_Time(0), "109058_1_1_a", "0|0.5|0", false, 0.3f, 2, 0.0f,false,BodyBips.BodyEffectRoot));
        triggers.Add(new SkillTrigger_CheckCollider(++triggerIndex, ssb1, new SkillTriggerCondition_Broadcast(ssb1.Notify)
            , SkillCollider.OnTriggerType.EnterAndStay,new int []{(int)CampEnum.Monster,(int)CampEnum.Boss,(int)CampEnum.Biology},(SkillTargetEnum)_dt.RuneFxData.SkillTarget,999));
        // Damage values come from _dt rather than literals, so the HitCount of 999 set in
        // InitConfig reaches this trigger.
        triggers.Add(new SkillTrigger.SkillTrigger_Hit(++triggerIndex, ssb1,
            new SkillTriggerCondition_Broadcast(ssb1.Notify), _dt.DamageType, _dt.Damage,
            _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit,new SkillEffect[0],_dt.RuneFxData.HitSound,BodyBips.BodySurroundRoot));

        ssb1.SetTriggers(triggers.ToArray());
        // Uses a plain SkillPerfBase, and no SetNextSkill call follows for this sub-skill.
        ssb1.SkillPerf = new SkillPerfBase(ssb1);
        result.Add(ssb1);
        // Always returns a single-element array.
        return result.ToArray();
    }
    public override void InitConfig()
    {
        _id = "20000112";
        BuffRuneData funcData = new BuffRuneData();
        PointerDt skillPointerDt = new PointerDt(PointerType.Fly, 20f, 30);
        RuneFxData _fxData = new RuneFxData("", "109058_1_a", "", 0,0, "Skill2", "0|0|0",0, 1f);
        // Must be set before RuneSkillData is built, since GetNextSkill reads it back through
        // _dt.RuneFxData.HitCount.
        _fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, funcData, FunctionType.Damage, DamageType.AttackPercent, 1, 4, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
