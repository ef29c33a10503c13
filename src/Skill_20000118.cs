/*
 * Builds a damage skill as 42 sub-skills. The first plays an effect at the target position. Forty
 * petals are laid out on a widening spiral and each drops and hits, and a final sub-skill bursts
 * last. Every sub-skill checks colliders and applies the skill's damage on its Notify broadcast.
 * Each petal's start parameter plus its delay value equals 4, the start parameter of the final
 * sub-skill. InitConfig must run before GetFirstSkillBase, which reads _dt.
 */
using System.Collections.Generic;
using UnityEngine;

//花瓣风暴
public class Skill_20000118 : SkillTrigger.SkillConfigBase_Abs
{

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> firstList = new List<SubSkillBase>();
        // The call order fixes list positions: index 0 for the opening sub-skill, 1 to 40 for the
        // petals and 41 for the final one, matching their id suffixes _0, 1 to 40 and _41.
        GetFlower(ctrl, firstList);
        //花瓣从上往下落
        DropFlowers(ctrl, firstList);
        FlowerBomb(ctrl, firstList);
        return firstList;
    }

    /// <summary>
    /// The opening sub-skill plays its sound, an effect at the target position, then a collider
    /// check and hit on its Notify broadcast; it sets no start parameter.
    /// </summary>
    void GetFlower(CharacterBaseCtrl ctrl, List<SubSkillBase> firstList)
    {
        SubSkillBase skillBase = new SubSkillBase();
        skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + "_0");
        int j = 0;
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero,
              "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        skillBase.SetSkillTarget(target);
        List<SkillTrigger.SkillTriggerBase> triggers = new List<SkillTrigger.SkillTriggerBase>();
        // Ids start at 1 here because j begins at 0 and is pre-incremented.
        triggers.Add(new SkillTrigger_PlaySound(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay),
  _dt.RuneFxData.FxSound));
        triggers.Add(new SkillTrigger_PlayFxAtTargetPos(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Time(0),
               "109062", "0|1|0", false, 4.0f, _dt.RuneFxData.FxScale));
        // This collider check passes 2.0, where the final sub-skill passes 999.
        triggers.Add(new SkillTrigger_CheckCollider(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(skillBase.Notify),
               SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 2.0f));
        triggers.Add(new SkillTrigger.SkillTrigger_Hit(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(skillBase.Notify),
               _dt.DamageType, _dt.Damage,
                _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(),_dt.RuneFxData.HitSound));
        skillBase.SetTriggers(triggers.ToArray());
        skillBase.SkillPerf = new SkillPerfBase(skillBase);
        firstList.Add(skillBase);
    }

    void DropFlowers(CharacterBaseCtrl ctrl, List<SubSkillBase> firstList)
    {
        // j starts at 1 and is pre-incremented, so the first petal's sound gets id 2. Its other
        // six triggers get 3 to 8, and ids keep rising across all 40 petals.
        int j = 1;
        //一共40颗花粉
        int totalCount = 40;
        //每一颗间隔的旋转角度
        float tilt = 0;
        Vector3 beginPos = new Vector3(0.3f, 0, 0);
        // Each petal sits at radius 2 + 0.15i, turned i × 20 degrees about the vertical axis, so
        // 18 petals make one turn. For example, i = 0 lands at (2, 0, 0), i = 9 at about (-3.35,
        // 0, 0), i = 18 back on the +x axis at radius 4.7, and i = 39 at radius 7.85.
        for (int i = 0; i < totalCount; i++)
        {
            SubSkillBase skillBase = new SubSkillBase();
            skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + (i + 1));
            SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero,
              "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
            skillBase.SetSkillTarget(target);
            var layer = ctrl.gameObject.layer;
            List<SkillTrigger.SkillTriggerBase> triggers = new List<SkillTrigger.SkillTriggerBase>();
            //偏移旋转值
            beginPos = new Vector3(2 + 0.15f * i, 0, 0);
            //偏移之后的坐标
            Vector3 targetPos = Quaternion.Euler(0, i * 20, 0) * beginPos;
            // Only the first petal carries the sound, so it plays once for all 40.
            if (i == 0)
            {
                triggers.Add(new SkillTrigger_PlaySound(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay),
                  _dt.RuneFxData.FxSound));
            }
            // Facing yaw is -160 + i * 20, which runs alongside the position angle. The tilt
            // is changed before use, so petal 0 already gets 3.
            Quaternion beginRotation = Quaternion.Euler(0, -160 + (i * 20), tilt);
            // Tilt rises by 3 for petals 0 to 9 (3 up to 30) and falls for 10 to 19 (27 down to
            // 0). It then rises again for 20 to 29 and falls for 30 to 39, so it swings between 0
            // and 30 twice.
            if (i < 10)
            {
                tilt += 3;
                beginRotation = Quaternion.Euler(0, -160 + (i * 20), tilt);
            }
            else if (i >= 10 && i < 20)
            {
                tilt -= 3;
                beginRotation = Quaternion.Euler(0, -160 + (i * 20), tilt);
            }
            else if (i >= 20 && i < 30)
            {
                tilt += 3;
                beginRotation = Quaternion.Euler(0, -160 + (i * 20), tilt);
            }
            else
            {
                tilt -= 3;
                beginRotation = Quaternion.Euler(0, -160 + (i * 20), tilt);
            }

            triggers.Add(new SkillTrigger_PlayCastFx(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Time(0),
                                        _dt.RuneFxData.Cast, Vector3.up, false, 1, true, true));
            triggers.Add(new SkillTrigger_FxRotation(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(skillBase.Notify),
               beginRotation, beginRotation));
            // The height part of the position string is fixed at 0, while x and z come from
            // targetPos.
            triggers.Add(new SkillTrigger_PlayFxAtTargetPos(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Time(0),
                "109062_1", targetPos.x + "|0|" + targetPos.z, false, 0, _dt.RuneFxData.FxScale));
            // The petal drops with the skill's Speed and Distance once the Notify broadcast fires.
            triggers.Add(new SkillTrigger_Fly(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(skillBase.Notify),
                  FlyType.DropDown, new FlyAction.FlyParam(_dt.Speed, _dt.Distance)));
            triggers.Add(new SkillTrigger_CheckCollider(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(skillBase.Notify),
               SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 2.0f));
            triggers.Add(new SkillTrigger.SkillTrigger_Hit(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(skillBase.Notify),
                _dt.DamageType, _dt.Damage,
                _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(),_dt.RuneFxData.HitSound));
            skillBase.SetTriggers(triggers.ToArray());

            //接触特效后才发射
            skillBase.SkillPerf = new SkillPerfBase_DelayByFx(skillBase, 3 - i * 0.05f, "109062_3");
            // The delay set above shrinks by 0.05 per petal (3 for i = 0, 1.05 for i = 39), while
            // this start parameter grows by 0.05 (1 up to 2.95). The two therefore add up to 4 for
            // every petal.
            skillBase.SetStartParam(1 +  i * 0.05f);
            firstList.Add(skillBase);
        }
    }

    /// <summary>
    /// The final sub-skill gets the fixed start parameter 4 and a collider value of 999, instead of
    /// the 2.0 used by the opening and petal sub-skills.
    /// </summary>
    void FlowerBomb(CharacterBaseCtrl ctrl, List<SubSkillBase> firstList)
    {
        SubSkillBase skillBase = new SubSkillBase();
        skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + "_41");
        int j = 0;
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero,
              "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        skillBase.SetSkillTarget(target);

        List<SkillTrigger.SkillTriggerBase> triggers = new List<SkillTrigger.SkillTriggerBase>();

        triggers.Add(new SkillTrigger_PlaySound(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay),
  _dt.RuneFxData.FxSound));
        // A fixed 1.5 goes in the slot where the other sub-skills pass FxData.FxScale.
        triggers.Add(new SkillTrigger_PlayFxAtTargetPos(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Time(0),
              "109062_2", "0|1|0", false, 0.3f, 1.5f));
        triggers.Add(new SkillTrigger_CheckCollider(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(skillBase.Notify),
               SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999));
        triggers.Add(new SkillTrigger.SkillTrigger_Hit(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(skillBase.Notify),
               _dt.DamageType, _dt.Damage,
                _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound));
        skillBase.SetTriggers(triggers.ToArray());
        skillBase.SkillPerf = new SkillPerfBase(skillBase);
        skillBase.SetStartParam(4);
        firstList.Add(skillBase);
    }

    public override void InitConfig()
    {
        _id = "20000118";
        PointerDt pointerDt = new PointerDt(
          PointerType.Fly, 200, 30);

        RuneFxData FxData = new RuneFxData("",
      "109062",
      "109019", 0, 0, "Skill3", "0|0|0", 0);
        // HitCount is raised to 999 after construction, and every hit trigger in this skill passes
        // it on.
        FxData.HitCount = 999;
        // Null is passed where the other configs pass a BuffRuneData.
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent,
         2, 10, pointerDt, FxData);
        _dt.SetCameraShake(GameCamera.SkillShakeType.Fire, 0.1f,0.2f,0.3f);
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
