/*
 * Configures a rune skill built on eight random approach lines: each first draws a line effect
 * that applies a vacuum effect, then fires a bullet along the same line once that line ends.
 * GetFirstSkillBase picks target points by raycasting into the middle of the screen and calls
 * DrawLine and BulletSkill once per line. The list therefore holds 16 sub-skills, alternating line
 * and bullet. The field _time ties together the line length, the vacuum duration and the bullet
 * start, and everything reads the _dt set by InitConfig.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 技能：伤害  特效：吸怪技能
/// </summary>
public class Skill_20000065 : SkillConfigBase_Abs
{
    /// <summary>
    /// Seconds used as the line-effect length, the vacuum duration in InitConfig and the base delay
    /// before each bullet. Changing it moves all three together.
    /// </summary>
    float _time = 1.2f;

    public Skill_20000065()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var bases = new List<SubSkillBase>();
        Vector3 tarPos = Vector3.zero;
        for (int i = 0; i < 8; i++)
        {
            if (i % 2 == 0)
            {
                // Casts a ray from a random point in the middle third of the screen, out to 999
                // units, against layer 18 only. On a miss, tarPos keeps its previous value, which
                // is Vector3.zero for the first pair.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(UnityEngine.Random.Range(Screen.width * 0.333f, Screen.width * 0.666f), UnityEngine.Random.Range(Screen.height * 0.333f, Screen.height * 0.666f), 0)), out RaycastHit hit, 999, 1 << 18))
                {
                    tarPos = hit.point;
                }
            }
            // A point 40 units from the origin in a random horizontal direction.
            Vector3 pos = Quaternion.Euler(Vector3.up * RandomTool.Range(-180, 180)) * Vector3.forward * 40;
            // Example: with pos = (0,0,40) and tarPos = (10,0,10), the line starts at (10,2,-30),
            // 40 units behind the target and 2 units up.
            Vector3 point = tarPos - pos + Vector3.up * 2;
            // The look direction is (tarPos + pos + 2 up) - point = 2 * pos, so in that example it
            // faces +z and passes through (10,2,10), above the target.
            Quaternion rot = Quaternion.LookRotation(tarPos + pos + Vector3.up * 2 - point);
            // Delays step by 0.05 seconds, from 0 for the first line to 0.35 for the eighth.
            DrawLine(ctrl, bases, point, rot, i * 0.05f);
            BulletSkill(bases, ctrl, point, rot, i * 0.05f);
        }

        return bases;
    }

    /// <summary>
    /// Adds a sub-skill that plays the line effect from startPoint for _time seconds. Its hit deals
    /// 0 damage and applies BuffList, so it only delivers the vacuum effect.
    /// </summary>
    void DrawLine(CharacterBaseCtrl ctrl, List<SubSkillBase> firstList, Vector3 startPoint, Quaternion qua, float delayTime)
    {
        SubSkillBase sub = new SubSkillBase();
        sub.Init(ctrl, _dt.SkillId, _dt.SkillId);
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        sub.SetSkillTarget(target);
        int id = 0;
        List<SkillTriggerBase> triggers = new List<SkillTriggerBase>();

        triggers.Add(new SkillTrigger_PlaySound(++id, sub, new SkillTriggerCondition_Time(delayTime), _dt.RuneFxData.FxSound));
        triggers.Add(new SkillTrigger_LineFx(++id, sub, new SkillTriggerCondition_Time(delayTime), _dt.RuneFxData.Projectile, startPoint, qua, _time));
        triggers.Add(new SkillTrigger_CheckCollider(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget));

        triggers.Add(new SkillTrigger_Hit(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), _dt.DamageType, 0f, _dt.RuneFxData.HitCount, "", _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot));

        sub.SetTriggers(triggers.ToArray());
        sub.SkillPerf = new SkillPerfBase(sub);

        firstList.Add(sub);
    }

    /// <summary>
    /// Adds a sub-skill that starts at _time + delay, when its matching line effect ends, then
    /// flies effect 109054_1 in a line and deals the damage. Its hit applies no buffs.
    /// </summary>
    void BulletSkill(List<SubSkillBase> firstList, CharacterBaseCtrl ctrl, Vector3 startPoint, Quaternion qua, float delay)
    {
        SubSkillBase sub = new SubSkillBase();
        sub.Init(ctrl, _dt.SkillId, _dt.SkillId);
        // startPoint goes in as the second vector, where DrawLine passes Vector3.zero.
        SkillTarget target = new SkillTarget(Vector3.zero, startPoint, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        sub.SetSkillTarget(target);
        int id = 0;
        List<SkillTriggerBase> triggers = new List<SkillTriggerBase>();
        triggers.Add(new SkillTrigger_PlaySound(++id, sub, new SkillTriggerCondition_Time(_time + delay), _dt.RuneFxData.FxSound));
        triggers.Add(new SkillTrigger_PlayFx(++id, sub, new SkillTriggerCondition_Time(_time + delay), "109054_1", _dt.RuneFxData.Position, scaleAddPercent: 0, fxScale: _dt.RuneFxData.FxScale));
        // Passes qua as both rotation arguments, the same rotation given to the line effect in
        // DrawLine.
        triggers.Add(new SkillTrigger_FxRotation(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), qua, qua));
        triggers.Add(new SkillTrigger_Fly(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), FlyType.Line, new FlyAction.FlyParam(_dt.Speed, _dt.Distance)));
        triggers.Add(new SkillTrigger_CheckCollider(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget));

        triggers.Add(new SkillTrigger_Hit(++id, sub, new SkillTriggerCondition_Broadcast(sub.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, new SkillEffect[] { }, _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot));

        sub.SetTriggers(triggers.ToArray());
        sub.SkillPerf = new SkillPerfBase(sub);

        firstList.Add(sub);
    }

    public override void InitConfig()
    {
        _id = "20000065";
        var skillBuff = new BuffRuneData();
        // The vacuum lasts _time seconds, matching the line-effect length, with value 1.
        skillBuff.SetDamageBuff(new SkillEffect
        {
            buffTarget = SkillEffect.BuffTargetType.Beattacker,
            effectType = SkillEffectType.Vacuum,
            effectTime = _time,
            effectInterval = -1,
            buffProbability = 100,
            SuperpositionMax = 1,
            damageType = DamageType.AttackPercent,
            effectValue = 1,
            FxName = string.Empty,
        }
        );
        //pointer
        PointerDt pointer = new PointerDt(PointerType.Fly, 25, 60);
        RuneFxData runeFxDt = new RuneFxData("", "109054", "109054_hit", 0, 0, "");
        runeFxDt.HitCount = 999;
        _dt = new RuneSkillData(_id, skillBuff, FunctionType.Damage, DamageType.AttackPercent, 4, 10, pointer, runeFxDt);
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
