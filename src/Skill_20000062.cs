/*
 * Configures a rune skill that fires six projectiles outward in a ring at 60-degree steps; each
 * flies in a line and poisons what it hits. GetFirstSkillBase builds one sub-skill per direction
 * from the _dt that InitConfig registers, and only the first also plays the cast sound and cast
 * effect. A single id counter runs across all six, so trigger ids stay distinct between
 * sub-skills.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

public class Skill_20000062 : SkillConfigBase_Abs
{
    public Skill_20000062()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var bases = new List<SubSkillBase>();
        int id = 1;
        int count = 6;
        // 360 / 6 = 60 degrees between neighbouring projectiles.
        float angle = 360 / (float)count;
        Vector3 point = new Vector3(1, 0, 0);

        for (int i = 0; i < count; i++)
        {
            SubSkillBase sub = new SubSkillBase();
            // Keys run from the skill id plus "0" to plus "5", one per direction, each with
            // UseLimits.None.
            sub.Init(ctrl, _dt.SkillId, _dt.SkillId + i);
            sub.SetUseLimits(SubSkillBase.UseLimits.None);
            SkillTarget target = new SkillTarget(new Vector3(0, i * angle, 0), Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
            sub.SetSkillTarget(target);
            List<SkillTriggerBase> ls = new List<SkillTriggerBase>();
            // Only the first sub-skill carries the sound and cast effect, so they play once for
            // the whole ring. Its ids are 1 and 3, and its effect trigger then takes 4.
            if (i == 0)
            {
                //声音
                ls.Add(new SkillTrigger_PlaySound(id++, sub, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound));
                //施法特效
                ls.Add(new SkillTrigger_PlayCastFx(++id, sub, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Cast));
            }
            // Rotates (1,0,0) about the y axis. For i = 1 (60 degrees) this gives about (0.5, 0,
            // -0.866), written into the effect position as "0.5|1|-0.866".
            Vector3 dir = Quaternion.Euler(0, i * angle, 0) * point;
            ls.Add(new SkillTrigger_PlayFx(++id, sub, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Projectile, $"{dir.x}|1|{dir.z}", fxScale: _dt.RuneFxData.FxScale, followRot: false));
            // Unlike Skill_20000058, the flight distance comes from _dt.Distance.
            ls.Add(new SkillTrigger_Fly(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), FlyType.Line, new FlyAction.FlyParam(_dt.Speed, _dt.Distance)));
            ls.Add(new SkillTrigger_CheckCollider(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 0.3f, 0f, false));
            ls.Add(new SkillTrigger_Hit(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot));

            sub.SetTriggers(ls.ToArray());
            sub.SkillPerf = new SkillPerfBase(sub);

            bases.Add(sub);
        }

        return bases;
    }

    public override void InitConfig()
    {
        _id = "20000062";
        var skillBuff = new BuffRuneData();
        // The poison uses effectTime -1 and ticks 0.25 attack-percent every 0.25 seconds.
        skillBuff.SetDamageBuff(new SkillEffect
        {
            skillId = "20000062",
            buffTarget = SkillEffect.BuffTargetType.Beattacker,
            effectType = SkillEffectType.PoisonDot_SSS,
            effectTime = -1f,
            effectInterval = 0.25f,
            buffProbability = 100,
            SuperpositionMax = 1,
            damageType = DamageType.AttackPercent,
            effectValue = 0.25f,
            FxName = "109053_1"
        }
        );

        //pointer
        PointerDt pointer = new PointerDt(PointerType.Fly, 14f, 20);
        RuneFxData runeFxDt = new RuneFxData("", "109053_2", "", 0, 0, "");
        // HitCount 1 is passed to every projectile's hit trigger.
        runeFxDt.HitCount = 1;
        _dt = new RuneSkillData(_id, skillBuff, FunctionType.Damage, DamageType.AttackPercent, 0.25f, 12, pointer, runeFxDt);
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
