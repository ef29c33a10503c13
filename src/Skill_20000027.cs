/*
 * Defines rune skill 20000027 as five projectiles flying in straight lines: the centre one first,
 * then two symmetric pairs. GetFirstSkillBase calls GetSkill once per projectile with an index, a
 * z offset and a start delay. GetSkill builds that sub-skill's trigger list and appends the
 * sub-skill to the list it is passed. Flight, collider and the wall hit all wait on the
 * sub-skill's Notify broadcast. InitConfig fills _dt, sets random search and a camera shake, and
 * registers with ParseSkillTxt.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000027 : SkillConfigBase_Abs
{
    //ID
    public const string ID = "20000027";
    //constructor
    public Skill_20000027() { }

    //override base function
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> rtnSkillBaseList = new List<SubSkillBase>();

        // Offsets pair up by sign and share a delay: 0 at 0 s, ±3 at 0.4 s and ±5 at 0.8 s, so the
        // volley widens outward. The distinct j values give distinct sub-skill ids.
        GetSkill(0, ctrl, rtnSkillBaseList, 0, 0);

        GetSkill(1, ctrl, rtnSkillBaseList, 3f, 0.4f);
        GetSkill(2, ctrl, rtnSkillBaseList, -3f, 0.4f);
        GetSkill(3, ctrl, rtnSkillBaseList, 5f, 0.8f);
        GetSkill(4, ctrl, rtnSkillBaseList, -5f, 0.8f);
        return rtnSkillBaseList;
    }

    private void GetSkill(int j, CharacterBaseCtrl ctrl, List<SubSkillBase> firstList, float offset, float delay)
    {
        SubSkillBase skillBase = new SubSkillBase();
        skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + j);

        // Reset on every call, so indices restart in each sub-skill: j = 0 uses 0 to 5, and the
        // others use 0 to 4.
        int baseIndex = 0;

        //目标判定
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero,
            "0", (SkillTargetEnum)(_dt.RuneFxData.SkillTarget), false);

        skillBase.SetSkillTarget(skillTarget);


        List<SkillTriggerBase> rtnList = new List<SkillTriggerBase>();

        #region 施加子弹

        //施加子弹
        if (j == 0)
        {
            rtnList.Add(new SkillTrigger_PlaySound(baseIndex++, skillBase,
                new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1, MgrMusic.SoundType.Sound3D));
        }

        // offset fills the z slot of the offset string; for example, -3 gives "0|0|-3". The effect
        // is turned 90 degrees about Y.
        rtnList.Add(new SkillTrigger_PlayFxByScreenPos(baseIndex++, skillBase,
            new SkillTriggerCondition_Time(0), _dt.RuneFxData.Projectile, "0|0|" + offset,
            new Vector3(0, 90, 0), false, 0,
                _dt.RuneFxData.FxScale, 0f, true));
        rtnList.Add(new SkillTrigger_PlayCastFx(baseIndex++, skillBase,
                new SkillTriggerCondition_Time(0), _dt.RuneFxData.Cast, Vector3.up, false, 1));

        #endregion




        //飞起来
        rtnList.Add(new SkillTrigger_Fly(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
           FlyType.Line, new FlyAction.FlyParam(_dt.Speed, _dt.Distance), 0f, false, false));


        //碰撞器
        rtnList.Add(new SkillTrigger_CheckCollider(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
          SkillCollider.OnTriggerType.EnterAndStay,
          new int[] { (int)GameLayer.SelfTrigger, (int)GameLayer.Enemy_Trigger, (int)GameLayer.Wall,
      (int)GameLayer.TotemEnemy_Trigger },
          (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 0.2f));

        //碰撞结算
        rtnList.Add(new SkillTrigger_Hit_Wall(baseIndex++, skillBase, new SkillTriggerCondition_Broadcast(skillBase.Notify),
            _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound,
          "SB4_030" ));



        skillBase.SetTriggers(rtnList.ToArray());

        skillBase.SkillPerf = new SkillPerfBase(skillBase);

        // The delay comes straight from the caller, so ordering the calls in GetFirstSkillBase
        // does not change timing.
        skillBase.SetStartParam(delay);

        firstList.Add(skillBase);
    }

    //初始化数据结构
    public override void InitConfig()
    {
        _id = ID;
        PointerDt pointerData = new PointerDt(PointerType.Fly, 15, 100);

        RuneFxData fxData = new RuneFxData("", "SB4_001", "FireHit_002", 0f, 0f, "Skill3", "0|0|0", (int)(SkillTargetEnum.Self_35), 3f);
        fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 5, 25, pointerData, fxData);

        //攻击自身的时候，特殊技能的攻击方式另当别论
        _dt.SearchType = RuneSkillData.SearchEnemyType.Random;

        _dt.SetCameraShake(GameCamera.SkillShakeType.Hit, 0f, 0.2f, 0.2f);

        //加入skill匹配字典(技能ID：配置)
        BaseMgrSingleton<ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);

        //添加skillconfig(技能ID：脚本逻辑，就是上面的GetFirstSkillBase)
        BaseMgrSingleton<ParseSkillTxt>.Instance.AddConfig(_id, this);
    }
}
