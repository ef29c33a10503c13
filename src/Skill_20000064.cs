/*
 * Configures a rune skill that spawns two copies of a rotating big-sword effect facing opposite
 * ways and damages units touching either one. GetFirstSkillBase builds both sub-skills from the
 * _dt that InitConfig registers. Each sub-skill has its own trigger list with ids 1 to 5, and its
 * hits apply no buff effects.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 技能：伤害  特效：大剑转圈伤害
/// </summary>
public class Skill_20000064 : SkillConfigBase_Abs
{
    public const string ID = "20000064";

    public Skill_20000064()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var bases = new List<SubSkillBase>();

        // j = 0 and j = 1 give target angles (0,0,0) and (0,180,0), so the two swords start half a
        // turn apart.
        for (int j = 0; j < 2; j++)
        {
            SubSkillBase sub = new SubSkillBase();
            // Both sub-skills share the plain skill id as their key, with no suffix.
            sub.Init(ctrl, _dt.SkillId, _dt.SkillId);
            SkillTarget target = new SkillTarget(Vector3.up * 180 * j, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
            sub.SetSkillTarget(target);
            int id = 0;
            List<SkillTriggerBase> triggers = new List<SkillTriggerBase>();
            //声音
            triggers.Add(new SkillTrigger_PlaySound(++id, sub, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound));
            triggers.Add(new SkillTrigger_PlayFx(++id, sub, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Projectile, "0|0|0", followRot: false, scaleAddPercent: 5f, fxScale: _dt.RuneFxData.FxScale));
            // Waits on the Notify broadcast and takes 270 and -1 as its rotation arguments.
            triggers.Add(new SkillTrigger_BigSwordRotation(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), 270f, -1));
            triggers.Add(new SkillTrigger_CheckCollider(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 0.1f, 0f, false));
            // An empty effect array is passed, so this hit deals damage without applying any buff.
            triggers.Add(new SkillTrigger_Hit(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, new SkillEffect[] { }, _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot));
            sub.SetTriggers(triggers.ToArray());
            sub.SkillPerf = new SkillPerfBase(sub);

            bases.Add(sub);
        }
        return bases;
    }

    public override void InitConfig()
    {
        _id = ID;
        var skillBuff = new BuffRuneData();
        //pointer
        PointerDt pointer = new PointerDt(PointerType.Fly, 10f, 30);
        RuneFxData runeFxDt = new RuneFxData("", "109051", "FireHit_001", 0, 0, "", "0|0|0", 0, 2f);
        runeFxDt.HitCount = 999;
        _dt = new RuneSkillData(_id, skillBuff, FunctionType.Damage, DamageType.AttackPercent, 2, 7, pointer, runeFxDt);
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        // Only the two shake parameters are named; the others keep their defaults.
        _dt.SetCameraShake(GameCamera.SkillShakeType.Hit, shakeParam1: 0.1f, shakeParam2: 0.1f);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
