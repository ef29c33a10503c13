/*
 * Builds a two-stage rune skill: a thrown sub-skill, with an explosion sub-skill attached as its
 * follow-up. GetFirstSkillBase plays sound and animation, holds movement and aims. After the
 * StartAttack animation finishes, it spawns the projectile effect, and a CurveDrop trigger waits
 * on the Notify broadcast. The SkillPerfFly_NextSkill of that sub-skill receives the explosion
 * from GetNextSkill. The explosion plays an effect, checks colliders on the monster, enemy and
 * boss layers and applies damage without buff effects. Both stages read _dt, which InitConfig
 * fills and registers with ParseSkillTxt.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000075: SkillConfigBase_Abs
{
    public const string ID = "20000075";
    public Skill_20000075()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var curSkillBases = new List<SubSkillBase>();
        var triCount = 1;

        SubSkillBase subSkill = new SubSkillBase();
        // This stage's key is _dt.SkillId itself, with no suffix; the explosion stage appends
        // "_2".
        subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId);
        var skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        subSkill.SetSkillTarget(skillTarget);
        var initTri = new List<SkillTriggerBase>();
        // This trigger gets number 1 and leaves triCount at 2. The following pre-increments
        // therefore number the rest 3 through 9.
        initTri.Add(new SkillTrigger_PlaySound(triCount++, subSkill, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound));
        initTri.Add(new SkillTrigger_PlayAnimation(++triCount, subSkill, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.Animation));
        initTri.Add(new SkillTrigger_AttackMoveHolding(++triCount, subSkill, new SkillTriggerCondition_Time(0), true, true, true));

        initTri.Add(new SkillTrigger_AimTarget(++triCount, subSkill, new SkillTriggerCondition_Time(0), true, false));
        // The offset "0|1|2.3" is written inline here instead of coming from RuneFxData.Position.
        initTri.Add(new SkillTrigger_PlayFx(++triCount, subSkill, new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, AnimaKey.StartAttack), _dt.RuneFxData.Projectile, "0|1|2.3", false, 0, 1f));
        initTri.Add(new SkillTrigger_CurveDrop(++triCount, subSkill, new SkillTriggerCondition_Broadcast(subSkill.Notify)));
        initTri.Add(new SkillTrigger_EndTriggerForAni(++triCount, subSkill, new SkillTriggerCondition_Time(0), AnimaKey.EndAttack));
        // A second AttackMoveHolding, with its first two flags false, runs once EndAttack
        // finishes. It is the counterpart of the hold set up at time 0.
        initTri.Add(new SkillTrigger_AttackMoveHolding(++triCount, subSkill, new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, AnimaKey.EndAttack), false, false, true));
        subSkill.SetTriggers(initTri.ToArray());
        


        subSkill.SkillPerf = new SkillPerfFly_NextSkill(subSkill, "");
        // GetNextSkill is virtual, so a subclass can replace the follow-up stage and keep this
        // first stage unchanged.
        subSkill.SkillPerf.SetNextSkill(GetNextSkill(subSkill, ctrl));
        curSkillBases.Add(subSkill);
        return curSkillBases;
    }

    protected virtual SubSkillBase[] GetNextSkill(SubSkillBase parent, CharacterBaseCtrl ctrl)
    {
        var skillBases = new List<SubSkillBase>();

        var subsk_explode = new SubSkillBase(false);
        // The key _dt.SkillId plus "_2" keeps this stage distinct from the first stage's key.
        subsk_explode.Init(ctrl, _dt.SkillId, _dt.SkillId + "_" + 2);
        var skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        subsk_explode.SetSkillTarget(skillTarget);
        subsk_explode.SetSkillTarget(skillTarget);
        var explodeTri = new List<SkillTriggerBase>();
        // The counter starts at 0 and pre-increments, so the three triggers are numbered 1, 2 and
        // 3.
        var triCount = 0;
        explodeTri.Add(new SkillTrigger_PlayFx(++triCount, subsk_explode, new SkillTriggerCondition_Time(0), "109058_1_1", "0|0.5|0", false, 0.2f, 2f, 0f, false));
        explodeTri.Add(new SkillTrigger_CheckCollider(++triCount, subsk_explode, new SkillTriggerCondition_Broadcast(subsk_explode.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { (int)LayerEnum.MonsterLayer,(int)LayerEnum.EnemyLayer,(int)LayerEnum.BossLayer}, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999));
        // The SkillEffect array is empty, so the explosion deals damage but applies no buffs,
        // unlike the configs that pass _dt.BuffList.
        explodeTri.Add(new SkillTrigger_Hit(++triCount, subsk_explode, new SkillTriggerCondition_Broadcast(subsk_explode.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, new SkillEffect[] { }, _dt.RuneFxData.HitSound));
        subsk_explode.SetTriggers(explodeTri.ToArray());
        
        subsk_explode.SkillPerf = new SkillPerfBase(subsk_explode);
        skillBases.Add(subsk_explode);
        return skillBases.ToArray();
    }

    //初始化
    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();

        PointerDt pointerDt = new PointerDt(PointerType.Fly, 20f, 30f);
        RuneFxData fxData = new RuneFxData("", "109058_1", "", 0, 0, "Skill2", "0|0|0", 0, 1f);
        fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, buffData, FunctionType.Damage, DamageType.AttackPercent, 1, 4, pointerDt, fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
