/*
 * Builds one area-damage sub-skill. It holds movement, aims and plays its animation at once. When
 * the caster's StartAttack animation finishes, it plays the projectile effect and issues a second
 * AttackMoveHolding with its first flag switched to false. Collider and hit triggers run on the
 * sub-skill's Notify broadcast. They draw damage, a hit count of 999 and buffs from _dt, which
 * InitConfig assigns and registers under ID.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000085 : SkillConfigBase_Abs
{
    public const string ID = "20000085";
    public Skill_20000085()
    {

    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();

        SubSkillBase skill1 = new SubSkillBase();
        skill1.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        skill1.SetSkillTarget(skillTarget);
        int index = 1;
        // The opening AttackMoveHolding passes true for all three flags, which the later one on
        // StartAttack changes.
        skill1.SetTriggers(
            new SkillTrigger_AttackMoveHolding(index++, skill1, new SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlaySound(index++, skill1, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1, MgrMusic.SoundType.Sound3D),
            new SkillTrigger_PlayAnimation(index++, skill1, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),
            new SkillTrigger_AimTarget(index++, skill1, new SkillTriggerCondition_Time(0), true, false, 0, true),

            new SkillTrigger_PlayFx(index+=1, skill1, new SkillTriggerCondition_AnimaFinish(skill1.Ctrl, "StartAttack"), _dt.RuneFxData.Projectile, _dt.RuneFxData.Position,true, 4, _dt.RuneFxData.FxScale, 0, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_AttackMoveHolding(index++, skill1, new SkillTriggerCondition_AnimaFinish(skill1.Ctrl, "StartAttack"), false, true,true),
            new SkillTrigger_CheckCollider(index+=1, skill1, new SkillTriggerCondition_Broadcast(skill1.Notify),
                               SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 },
                               (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999, 0, false),
            new SkillTrigger_Hit(index+=1, skill1, new SkillTriggerCondition_Broadcast(skill1.Notify),
                                      _dt.DamageType, _dt.Damage,
                                      _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit,_dt.BuffList.ToArray(), _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot)
            );
        // No next-skill array is set on this performer, so the chain ends here.
        skill1.SkillPerf = new SkillPerf_NextSkill(skill1);
        list.Add(skill1);

        return list;
    }

    public override void InitConfig()
    {
        _id = ID;

        PointerDt pointerDt = new PointerDt(PointerType.SelfArea, 2f, 15f);//指针数据
        RuneFxData runeFxData = new RuneFxData("", "Orc_skill02_a", "", 0f, 0f, "Skill2_Start_2", "0|0|0");//特效数据
        // The 999 set here is the hit count passed to the Hit trigger.
        runeFxData.HitCount = 999;
        // Buff data is null; the Hit trigger takes its buffs from _dt.BuffList instead.
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1, 10, pointerDt, runeFxData);
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }

}
