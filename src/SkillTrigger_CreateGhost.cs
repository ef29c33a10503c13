/*
 * Spawns a ghost on a given side, half a unit above the owner and facing the same way. The ghost
 * gets the owner's attack and the given skills, AI ids and death effect, and it is made invincible
 * for the destroy time. Action counts time and ends the trigger when that time is reached, unless
 * the destroy time is -1. End removes the invincibility, damages the ghost and broadcasts a
 * positive dart result.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// 出现镜子幻象
/// </summary>
public class SkillTrigger_CreateGhost : SkillTrigger.SkillTriggerBase
{
    int _side;
    string _skills;
    string _aiIds;
    float _destroyTime;
    float _time;
    string _deadFx;
    CharacterBaseCtrl _ctrl;

    public SkillTrigger_CreateGhost(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, int side, string skills, string aiIds, string deadFx, float destroyTime) : base(index, subSkillBase, condition)
    {
        _side = side;
        _aiIds = aiIds;
        _skills = skills;
        _destroyTime = destroyTime;
        _deadFx = deadFx;
    }

    public override void Start()
    {
        base.Start();
        MonsterData monsterData = new MonsterData();
        monsterData.Attack = _subSkill.Ctrl.ppData.Attack;
        monsterData.Skills = _skills;
        monsterData.AIIds = _aiIds;
        monsterData.Model = "Panda_SailorMoon_Ghost";
        monsterData.DeadFx = _deadFx;
        _ctrl = RoomDataManager.instance.CreateGhost(_side, monsterData, _subSkill.Ctrl.SelfTrans.position + Vector3.up * 0.5f, _subSkill.Ctrl.SelfTrans.rotation.eulerAngles);
        SkillEffect skillEffect = new SkillEffect();
        skillEffect.buffProbability = 100;
        skillEffect.effectType = SkillEffectType.Invincible;
        skillEffect.effectInterval = -1;
        // The invincibility lasts exactly the destroy time, so it expires around the moment Action
        // ends the trigger.
        skillEffect.effectTime = _destroyTime;
        skillEffect.SuperpositionMax = 1;
        _ctrl.SkillEffectSelfCheck(new List<SkillEffect>() { skillEffect });
    }

    public override void Action()
    {
        base.Action();
        _time += Time.deltaTime;
        // With a destroy time of -1, this check never ends the trigger.
        if (_destroyTime != -1 && _time >= _destroyTime)
        {
            End();
            return;
        }
    }

    public override void End()
    {
        // The Invincible buff is removed before OnDamage so that it does not stand in the way of
        // that damage.
        _ctrl.BuffManager.RemoveBuffByType(SkillEffectType.Invincible);
        _ctrl.OnDamage(9999999, "", null);
        base.End();
        _subSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, true);
    }
}
