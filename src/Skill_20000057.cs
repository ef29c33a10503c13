/*
 * Sets up a burst of 20 projectiles plus 5 tornadoes, with each one its own sub-skill in a single
 * list. Each starts offset 5 units from the caster at evenly spaced angles around the Y axis, then
 * follows the attacker, turns and flies in a line. Its collider broadcasts drive hits. The
 * projectiles use _dt's speed, distance and damage. The tornadoes use fixed flight values, deal a
 * tenth of _dt.Damage and carry _dt.BuffList. InitConfig sets Tornado and SpeedDown damage buffs,
 * a hit count of 999 and random enemy search.
 */
using UnityEngine;
using System.Collections.Generic;
using SkillTrigger;

public class Skill_20000057 : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "20000057";
    public Skill_20000057()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> skillList = new List<SubSkillBase>();
        // flyId is declared outside the loop, so trigger ids keep rising across all 20 sub-skills
        // instead of restarting.
        int flyId = 1;
        #region 散花
        int bulletCount = 20;
        // 360 divided by 20 gives 18 degrees between neighbouring projectiles.
        var angleStep = 360f / bulletCount;
        Vector3 startPos = new Vector3(5, 0, 0);
        for (int i = 0; i < bulletCount; i++)
        {
            SubSkillBase SprayFlowers = new SubSkillBase();
            // The sub-skill id is the skill id plus the index, from "200000570" to "2000005719".
            SprayFlowers.Init(ctrl, _dt.SkillId, _dt.SkillId + i);
            var target = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
            SprayFlowers.SetSkillTarget(target);
            int layer = ctrl.gameObject.layer;
            List<SkillTrigger.SkillTriggerBase> actions = new List<SkillTriggerBase>();
            // Only the first projectile adds the sound trigger, so the sound plays once per cast.
            if (i == 0)
            {
                actions.Add(new SkillTrigger_PlaySound(flyId++, SprayFlowers, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1f, MgrMusic.SoundType.Sound3D));
            }
            // The offset is (5,0,0) turned by i times 18 degrees about Y. For i = 0 it stays
            // (5,0,0), giving the string "5|0|0"; for i = 5, at 90 degrees, it is about (0,0,-5).
            Vector3 rotEuler = Quaternion.Euler(0, i * angleStep, 0) * startPos;
            actions.Add(new SkillTrigger_PlayCastFx(++flyId, SprayFlowers, new SkillTriggerCondition_Time(), _dt.RuneFxData.Cast, Vector3.up));
            // The start delays are staggered at 0.1 + 0.05 × i seconds, so the last projectile, i
            // = 19, starts at 1.05 seconds.
            actions.Add(new SkillTrigger_PlayFx(++flyId, SprayFlowers, new SkillTriggerCondition_Time(0.1f + 0.05f * i), _dt.RuneFxData.Projectile, rotEuler.x + "|0|" + rotEuler.z, false, 5f, _dt.RuneFxData.FxScale, 0f));
            actions.Add(new SkillTrigger_FollowAtker(++flyId, SprayFlowers, new SkillTriggerCondition_Broadcast(SprayFlowers.Notify), rotEuler));
            // The start and end rotations are equal, so the effect keeps one heading. A yaw of
            // angle + 90 turns +z onto the offset's direction; for i = 0 both point along +x.
            actions.Add(new SkillTrigger_FxRotation(++flyId, SprayFlowers, new SkillTriggerCondition_Broadcast(SprayFlowers.Notify), startQua: Quaternion.Euler(0, i * angleStep + 90, 0), endQua: Quaternion.Euler(0, i * angleStep + 90, 0)));
            actions.Add(new SkillTrigger_Fly(++flyId, SprayFlowers, new SkillTriggerCondition_Broadcast(SprayFlowers.Notify), FlyType.Line, new FlyAction.FlyParam(_dt.Speed, _dt.Distance), 1.2f, true, false));
            actions.Add(new SkillTrigger_CheckCollider(++flyId, SprayFlowers, new SkillTriggerCondition_Broadcast(SprayFlowers.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 0.3f, 0f));
            actions.Add(new SkillTrigger_Hit(++flyId, SprayFlowers, new SkillTriggerCondition_Broadcast(SprayFlowers.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, "Greenhit_002", new SkillEffect[] { }, _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot));
            SprayFlowers.SetTriggers(actions.ToArray());
            // These sub-skills use a plain SkillPerfBase rather than SkillPerf_NextSkill.
            SprayFlowers.SkillPerf = new SkillPerfBase(SprayFlowers);
            skillList.Add(SprayFlowers);
        }
        #endregion
        // Tornado appends to the same list, so the result holds the 20 projectiles first and then
        // the 5 tornadoes.
        Tornado(skillList, ctrl);
        return skillList;
    }

    /// <summary>
    /// 龙卷风
    /// </summary>
    private void Tornado(List<SubSkillBase> skillList, CharacterBaseCtrl ctrl)
    {
        // This flyId is separate from the projectile loop's counter and starts again at 1.
        int flyId = 1;
        #region 散花
        int bulletCount = 5;
        // 360 divided by 5 gives 72 degrees between tornadoes.
        var angleStep = 360f / bulletCount;
        Vector3 startPos = new Vector3(5, 0, 0);
        for (int i = 0; i < bulletCount; i++)
        {
            SubSkillBase Tornado = new SubSkillBase();
            // The "_2" suffix keeps these ids, such as "200000570_2", distinct from the projectile
            // ids.
            Tornado.Init(ctrl, _dt.SkillId, _dt.SkillId + i + "_2");
            var target = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
            Tornado.SetSkillTarget(target);
            int layer = ctrl.gameObject.layer;
            List<SkillTrigger.SkillTriggerBase> actions = new List<SkillTriggerBase>();
            if (i == 0)
            {
                actions.Add(new SkillTrigger_PlaySound(flyId++, Tornado, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1f, MgrMusic.SoundType.Sound3D));
            }
            Vector3 rotEuler = Quaternion.Euler(0, i * angleStep, 0) * startPos;
            // The delays are 0.1 + 0.05 × i seconds, ending at 0.3 seconds for i = 4.
            actions.Add(new SkillTrigger_PlayFx(++flyId, Tornado, new SkillTriggerCondition_Time(0.1f + 0.05f * i), "109045", rotEuler.x + "|0|" + rotEuler.z,false, 0, 1f, 0f));
            actions.Add(new SkillTrigger_FollowAtker(++flyId, Tornado, new SkillTriggerCondition_Broadcast(Tornado.Notify), rotEuler));
            actions.Add(new SkillTrigger_FxRotation(++flyId, Tornado, new SkillTriggerCondition_Broadcast(Tornado.Notify), startQua: Quaternion.Euler(0, i * angleStep + 90, 0), endQua: Quaternion.Euler(0, i * angleStep + 90, 0)));
            // The tornadoes fly with the fixed FlyParam(4, 15), not with _dt.Speed and
            // _dt.Distance.
            actions.Add(new SkillTrigger_Fly(++flyId, Tornado, new SkillTriggerCondition_Broadcast(Tornado.Notify), FlyType.Line, new FlyAction.FlyParam(4, 15), 1.2f, true, false));
            actions.Add(new SkillTrigger_CheckCollider(++flyId, Tornado, new SkillTriggerCondition_Broadcast(Tornado.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 0.5f, 0f));
            // Damage is 0.1 × _dt.Damage. Unlike the projectiles, which pass an empty effect
            // array, each tornado hit passes _dt.BuffList.
            actions.Add(new SkillTrigger_Hit(++flyId, Tornado, new SkillTriggerCondition_Broadcast(Tornado.Notify), _dt.DamageType, _dt.Damage*0.1f, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot));
            Tornado.SetTriggers(actions.ToArray());
            Tornado.SkillPerf = new SkillPerfBase(Tornado);
            skillList.Add(Tornado);
        }
        #endregion
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();
        // Both damage buffs target the one being hit, last 1 second and have 100 probability.
        buffData.SetDamageBuff(new SkillEffect[]{ 
            new SkillEffect{ effectType=SkillEffectType.Tornado,buffProbability =100f, buffTarget = SkillEffect.BuffTargetType.Beattacker, SuperpositionMax = 1, effectTime = 1f, effectInterval = 0.01f, effectValue = 0f, FxName = string.Empty },
            new SkillEffect{buffProbability =100f, buffTarget=SkillEffect.BuffTargetType.Beattacker,effectType= SkillEffectType.SpeedDown, effectTime = 1f, effectInterval = 0.01f, damageType=DamageType.Fixed,effectValue = -1f, FxName = "", SuperpositionMax = 1}
        });
        PointerDt pointDt = new PointerDt(PointerType.Fly, 30f, 90f);
        RuneFxData fx = new RuneFxData("", "SB5_001", "109019", 0f, 0f, "Skill3", "0|0|0", 0);
        // HitCount is set on fx before _dt is built, so both rings' hit triggers read 999.
        fx.HitCount = 999;
        _dt = new RuneSkillData(_id, buffData, FunctionType.Damage, DamageType.AttackPercent, 3f, 15f, pointDt, fx);
        // SearchType is set after construction to RuneSkillData.SearchEnemyType.Random.
        _dt.SearchType = RuneSkillData.SearchEnemyType.Random;
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
