/*
 * Configures a rune skill that links effects to targets, hits them up to 15 times and drains
 * health back to the caster. InitConfig fills _dt without setting any damage buff and registers it
 * with ParseSkillTxt. GetFirstSkillBase reads _dt to build one sub-skill whose three triggers
 * start either at time zero or on its Notify broadcast.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

public class Skill_20000059:SkillConfigBase_Abs
{
    public Skill_20000059()
    {
    }

    public override void InitConfig()
    {
        _id = "20000059";
        var skillBuff = new BuffRuneData();
        //pointer
        PointerDt pointer = new PointerDt(PointerType.Fly, 20, 20);
        RuneFxData runeFxDt = new RuneFxData("", "", "", 0, 0, "");
        // HitCount 15 feeds both the connect-effect count and the hit count below, so changing it
        // changes both.
        runeFxDt.HitCount = 15;
        _dt = new RuneSkillData(_id, skillBuff, FunctionType.Damage, DamageType.AttackPercent, 4, 10, pointer, runeFxDt);
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> bases = new List<SubSkillBase>();
        SubSkillBase sub = new SubSkillBase();
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        sub.SetSkillTarget(target);

        sub.Init(ctrl, _dt.SkillId, _dt.SkillId + "0");
        bases.Add(sub);

        List<SkillTriggerBase> triggers = new List<SkillTriggerBase>();
        // Ids here start at 0 and use id++, giving 0, 1 and 2.
        int id = 0;
        triggers.Add(new SkillTrigger_FxConnectTarget(id++, sub, new SkillTriggerCondition_Time(0), 0.1f, _dt.RuneFxData.HitCount, "", "109047_001", "109047_002", true, 80f, BodyBips.BodySurroundRoot));
        // An empty string is passed as the hit effect instead of _dt.RuneFxData.Hit.
        triggers.Add(new SkillTrigger_Hit(id++, sub, new SkillTriggerCondition_Broadcast(sub.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, "", _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot));

        //吸血
        triggers.Add(new SkillTrigger_SuckBlood(id++, sub, new SkillTriggerCondition_Time(0), 0.005f, DamageType.SelfMaxHpPercent));

        sub.SetTriggers(triggers.ToArray());
        sub.SkillPerf = new SkillPerfBase(sub);
        return bases;
    }
}
