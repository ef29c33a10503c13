/*
 * Runs a character's skill set. Every learned skill becomes an entity in _skills, and also in
 * either _activeSkills or _passiveSkills depending on whether the passive table knows its id. Each
 * frame OnUpdate advances every SkillMain it started; unless the character is dead, controlled or
 * blocked by its AI, it then casts AI skills that are off cooldown, provided the public CD is
 * over, no active sub-skill is running and a target is found. Passive skills fire from events on
 * the character's Notify, or immediately when learned, and two SkillAround blade rings are updated
 * alongside. Init registers the Notify handlers and Clear releases them.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 角色的技能：学会主动和被动技能，自动释放主动技能（冷却和公共冷却），满足条件时释放被动技能
/// </summary>
public class SkillComponent_Normal : SkillComponent_Abs
{
    /// <summary>
    /// 技能选中过的目标：目标 id 到技能 id
    /// </summary>
    public Dictionary<string, string> SkillTargetDic = new Dictionary<string, string>();
    /// <summary>
    /// 正在执行的子技能
    /// </summary>
    public List<SubSkillBase> RunningList = new List<SubSkillBase>();
    /// <summary>
    /// Holds the last id passed to UseSkillNoCondition and is not cleared when that cast ends.
    /// </summary>
    public string CurUseSkillId;
    public SkillAround Around_Outside;
    public SkillAround Around_Inside;

    private List<SkillMain> _mains = new List<SkillMain>();
    /// <summary>
    /// Stays empty until InitPublicCD is called, and GoToPublicCD does nothing while it is empty,
    /// so before that call the public CD never blocks casting.
    /// </summary>
    private float[] _publicCd = new float[0];
    /// <summary>
    /// Starts at 0, so IsPublicCDReady is true from the first frame.
    /// </summary>
    private float _publicCdEnd;
    private bool _hasInitPubCD;

    public bool HasInitPubCD
    {
        get { return _hasInitPubCD; }
    }

    public override void Init(CharacterBaseCtrl ctrl, string[] skillIds)
    {
        base.Init(ctrl, skillIds);
        // Outer ring at radius 1.5 grows with KnifeRadius_1; inner ring at 0.8 grows with
        // KnifeRadius_2 (see SkillAround.OnUpdate).
        Around_Outside = new SkillAround(ctrl, "Knife_1", 1.5f, true);
        Around_Inside = new SkillAround(ctrl, "Knife_2", 0.8f, false);
        // Clear releases exactly these two handlers; a component dropped without Clear stays
        // registered on the character's Notify.
        ctrl.Notify.add<ConditionType, PassiveItemParam>(UtilEvent.OnPassive_Mission_Finish, OnPassiveCondition);
        ctrl.Notify.add<ConditionType, bool>(UtilEvent.OnPassive_Player_Reborn, OnReborn);
        for (int i = 0; i < skillIds.Length; i++)
        {
            // Skills given to Init are added with needAI true, so OnUpdate casts them
            // automatically.
            AddSkill(skillIds[i], true);
        }
    }

    public override void Clear()
    {
        // Only non-passive mains are shut down; passive casts keep running in _mains.
        StopActiveSkill();
        _ctrl.Notify.release<ConditionType, PassiveItemParam>(UtilEvent.OnPassive_Mission_Finish, OnPassiveCondition);
        _ctrl.Notify.release<ConditionType, bool>(UtilEvent.OnPassive_Player_Reborn, OnReborn);
        // Blades are hidden, not removed, so their sub-skills remain in the rings.
        Around_Outside.ActiveFx(false);
        Around_Inside.ActiveFx(false);
    }

    /// <summary>
    /// 被动技能表里有的作为被动学会，否则作为主动技能
    /// </summary>
    public override void AddSkill(string skillId, bool needAI)
    {
        // The passive table is checked first, so an id found there is always learned as passive,
        // even if rune data also exists for it.
        if (ParseSkillTxt.Instance.PassiveSkillConfig.Get(skillId) != null)
        {
            AddPassive(skillId);
            return;
        }
        RuneSkillData dt = ParseSkillTxt.Instance.GetRuneSkillData(skillId);
        if (dt == null)
        {
            Debug.LogError("Unknown skill " + skillId);
            return;
        }
        SkillEntity entity = new SkillEntity
        {
            SkillId = skillId,
            RuneSkillData = dt,
            NeedAI = needAI,
            CdEndTime = dt.IgnoreInitCd ? 0 : Time.time + dt.CD,
        };
        _skills.Add(entity);
        _activeSkills.Add(entity);
    }

    public override void RemoveSkill(string skillId)
    {
        if (ParseSkillTxt.Instance.PassiveSkillConfig.Get(skillId) != null)
        {
            RemovePassive(skillId);
            return;
        }
        // Only the first matching entry is removed, so an id learned twice leaves one copy behind.
        SkillEntity entity = _activeSkills.Find(s => s.SkillId == skillId);
        if (entity != null)
        {
            if (entity.SkillMain != null)
            {
                // ShutDown sets IsEnd, so OnUpdate drops that main from _mains on the next frame.
                entity.SkillMain.ShutDown();
            }
            _activeSkills.Remove(entity);
            _skills.Remove(entity);
        }
    }

    /// <summary>
    /// 学会被动技能：复活（出生）类的立即释放一次
    /// </summary>
    public override void AddPassive(string subPassiveId)
    {
        PassiveSkillConfig.PassiveConfigItem item = ParseSkillTxt.Instance.PassiveSkillConfig.Get(subPassiveId);
        if (item == null)
        {
            return;
        }
        SkillEntity_Passive entity = new SkillEntity_Passive
        {
            SkillId = subPassiveId,
            RuneSkillData = ParseSkillTxt.Instance.GetRuneSkillData(subPassiveId),
            ConfigItem = item,
        };
        _skills.Add(entity);
        _passiveSkills.Add(entity);
        // Reborn and RebornOnce passives fire as soon as they are learned, with the character
        // itself as the only owner and as the source, at its current position.
        if (item.Type == ConditionType.Reborn || item.Type == ConditionType.RebornOnce)
        {
            TryPassive(entity, new PassiveItemParam(new string[] { _ctrl.OwnerID }, _ctrl.OwnerID, _ctrl.SelfTrans.position));
        }
    }

    public override void RemovePassive(string subPassiveId)
    {
        SkillEntity_Passive entity = _passiveSkills.Find(s => s.SkillId == subPassiveId);
        if (entity != null)
        {
            _passiveSkills.Remove(entity);
            _skills.Remove(entity);
        }
    }

    /// <summary>
    /// 角色 Notify 上的被动条件事件：类型相同且条件通过的被动技能释放
    /// </summary>
    private void OnPassiveCondition(ConditionType type, PassiveItemParam param)
    {
        // Iterates a copy, so a passive learned or removed while this runs does not break the
        // loop.
        foreach (SkillEntity_Passive entity in _passiveSkills.ToArray())
        {
            if (entity.ConfigItem.Type == type)
            {
                TryPassive(entity, param);
            }
        }
    }

    /// <summary>
    /// 复活（reborn 为 true）时，这一类的被动技能再释放一次
    /// </summary>
    private void OnReborn(ConditionType type, bool reborn)
    {
        if (reborn)
        {
            // Events with reborn false are ignored. The incoming type is passed through, so only
            // passives of that exact ConditionType are tried.
            OnPassiveCondition(type, new PassiveItemParam(new string[] { _ctrl.OwnerID }, _ctrl.OwnerID, _ctrl.SelfTrans.position));
        }
    }

    private void TryPassive(SkillEntity_Passive entity, PassiveItemParam param)
    {
        // A non-Repeat passive fires at most once: once any SkillMain has been assigned, it never
        // fires again, even after that main has ended.
        if (!entity.ConfigItem.Repeat && entity.SkillMain != null)
        {
            return;
        }
        // The condition is re-initialised with the event's owner ids before every check, so state
        // from an earlier event is replaced.
        entity.ConfigItem.Condition.Init(param.OwnerIds);
        if (entity.ConfigItem.Condition.CheckCondition())
        {
            // The target has zero rotation, starts and aims at the event position, and uses the
            // event's source as its target id.
            SkillTarget target = new SkillTarget(Vector3.zero, param.Position, param.SourceId, SkillTargetEnum.Self_35, false);
            target.TargerPos = param.Position;
            StartMain(entity, target, true);
        }
    }

    public override void OnUpdate()
    {
        // Iterates a copy because finished mains are removed from _mains inside the loop.
        foreach (SkillMain main in _mains.ToArray())
        {
            main.OnUpdate();
            if (main.IsEnd)
            {
                _mains.Remove(main);
            }
        }
        Around_Outside.OnUpdate();
        Around_Inside.OnUpdate();
        // Running casts and blade rings keep updating while the character is dead or controlled;
        // only new casts are blocked here.
        if (_ctrl.HasDead || _ctrl.BuffManager.IsControlled() || (_ctrl.AiComponent != null && !_ctrl.AiComponent.CanUseSkill()))
        {
            return;
        }
        foreach (SkillEntity entity in _activeSkills.ToArray())
        {
            // For example, with two ready skills and a public CD configured, the first cast calls
            // GoToPublicCD, so IsPublicCDReady fails for the second one in the same frame.
            if (entity.NeedAI && !entity.InCD && IsPublicCDReady() && !IsUsingActiveSkill())
            {
                SkillTarget target = SearchTarget(entity.RuneSkillData);
                if (target != null)
                {
                    UseSkill(entity.SkillId, target, 0);
                }
            }
        }
    }

    private bool IsUsingActiveSkill()
    {
        return RunningList.Exists(s => !s.IsPassiveSkill);
    }

    /// <summary>
    /// 按技能的选敌方式在它的距离内找目标；对自己放的技能目标为自己
    /// </summary>
    private SkillTarget SearchTarget(RuneSkillData dt)
    {
        SkillTargetEnum type = (SkillTargetEnum)dt.RuneFxData.SkillTarget;
        // A Distance of 0 or below means a search range of 999.
        CharacterBaseCtrl target = type == SkillTargetEnum.Self_35 ? _ctrl
            : SkillTools.GetTargetBySeachType(_ctrl, dt.SearchType, type, false, dt.Distance > 0 ? dt.Distance : 999f, false, true);
        if (target == null)
        {
            return null;
        }
        // 技能的方向朝目标（对自己放时为自己的朝向）
        Vector3 dir = target.SelfTrans.position - _ctrl.SelfTrans.position;
        // Flattened so that a height difference does not tilt the cast direction.
        dir.y = 0;
        // If the target is the caster itself or stands within 0.01 of it (squared distance up to
        // 0.0001), LookRotation of a near-zero vector is avoided and the caster's own yaw is used
        // instead.
        float yaw = dir.sqrMagnitude > 0.0001f ? Quaternion.LookRotation(dir).eulerAngles.y : _ctrl.SelfTrans.eulerAngles.y;
        // The cast starts at the caster's position, facing the target, and carries the target's
        // OwnerID.
        SkillTarget skillTarget = new SkillTarget(new Vector3(0, yaw, 0), _ctrl.SelfTrans.position, target.OwnerID, type, false);
        skillTarget.TargerPos = target.SelfTrans.position;
        return skillTarget;
    }

    protected override void UseSkill(string skillId, SkillTarget skillTarget, int skillStep)
    {
        // Only checks that the skill is learned as active; there is no cooldown check here, since
        // OnUpdate tests InCD before calling.
        SkillEntity entity = _activeSkills.Find(s => s.SkillId == skillId);
        if (entity != null)
        {
            UseSkillNoCondition(skillId, skillTarget, skillStep);
        }
    }

    protected override void UsePassiveSkill(string skillId, SkillTarget skillTarget)
    {
        SkillEntity_Passive entity = _passiveSkills.Find(s => s.SkillId == skillId);
        if (entity != null)
        {
            StartMain(entity, skillTarget, true);
        }
    }

    /// <summary>
    /// 释放：进入冷却和公共冷却
    /// </summary>
    protected override void UseSkillNoCondition(string skillId, SkillTarget skillTarget, int skillStep)
    {
        SkillEntity entity = _activeSkills.Find(s => s.SkillId == skillId);
        if (entity == null)
        {
            return;
        }
        CurUseSkillId = skillId;
        // The cooldown restarts at cast time; for example, CD 3 cast at Time.time 20 ends at 23.
        entity.CdEndTime = Time.time + entity.RuneSkillData.CD;
        GoToPublicCD();
        StartMain(entity, skillTarget, false);
        // 释放时按技能的设置震屏（只震本机主角的屏幕）
        if (_ctrl == PlayerCtrl.LocalPlayerInstance)
        {
            GameCamera.instance.AtkShake(skillId, GameCamera.SkillShakeType.Cast);
        }
    }

    private void StartMain(SkillEntityBase entity, SkillTarget target, bool passive)
    {
        // If no main is returned, nothing is started or tracked.
        SkillMain main = ParseSkillTxt.Instance.GetSkillMain(_ctrl.OwnerID, entity.SkillId);
        if (main == null)
        {
            return;
        }
        // The entity keeps only its latest main, which TryPassive's Repeat check and RemoveSkill
        // read.
        entity.SkillMain = main;
        main.IsPassive = passive;
        _mains.Add(main);
        main.Start(target);
    }

    /// <summary>
    /// 打断正在放的主动技能（被动技能继续）
    /// </summary>
    public void StopActiveSkill()
    {
        // FindAll returns a separate list, so removing from _mains inside this loop is allowed.
        foreach (SkillMain main in _mains.FindAll(m => !m.IsPassive))
        {
            main.ShutDown();
            _mains.Remove(main);
        }
    }

    public override bool InSkillCD(string skillId)
    {
        SkillEntityBase entity = GetSkillItemBySkillId(skillId);
        return entity != null && entity.InCD;
    }

    /// <summary>
    /// 公共冷却：从 InitPublicCD 给的时长里随机一个
    /// </summary>
    public override void GoToPublicCD()
    {
        if (_publicCd.Length > 0)
        {
            // A length is picked from _publicCd each time; for example, with {2, 4}, a cast at
            // Time.time 10 ends the public CD at 12 when the random index selects 2, or at 14 when
            // it selects 4.
            _publicCdEnd = Time.time + _publicCd[RandomTool.Range(0, _publicCd.Length)];
        }
    }

    public void InitPublicCD(float[] cds)
    {
        _publicCd = cds;
        _hasInitPubCD = true;
    }

    public bool IsPublicCDReady()
    {
        return Time.time >= _publicCdEnd;
    }

    public override SkillEntityBase GetSkillItemBySkillId(string id)
    {
        return _skills.Find(s => s.SkillId == id);
    }

    public override SkillEntityBase GetSkillItemBySkillId(string id, bool checkCd)
    {
        SkillEntityBase entity = GetSkillItemBySkillId(id);
        // With checkCd, a skill still cooling down returns null; without it, the cooldown is
        // ignored.
        return entity != null && checkCd && entity.InCD ? null : entity;
    }
}

/// <summary>
/// 环绕角色旋转的飞刀：每把是一个 SubSkillAround_Bullet，碰到敌人造成攻击力的伤害
/// </summary>
public class SkillAround
{
    private CharacterBaseCtrl _ctrl;
    private string _fxName;
    private float _radius;
    private bool _outside;
    /// <summary>
    /// ActiveFx stores this value, and it is passed to GamePool.GetGO for blades added afterwards.
    /// </summary>
    private bool _active = true;
    /// <summary>
    /// Accumulated rotation in degrees, shared by every blade in the ring.
    /// </summary>
    private float _angle;
    private List<SubSkillAround_Bullet> _blades = new List<SubSkillAround_Bullet>();

    public SkillAround(CharacterBaseCtrl ctrl, string fxName, float radius, bool outside)
    {
        _ctrl = ctrl;
        _fxName = fxName;
        _radius = radius;
        _outside = outside;
    }

    public int Count
    {
        get { return _blades.Count; }
    }

    public void AddSkillBase()
    {
        SubSkillAround_Bullet blade = new SubSkillAround_Bullet();
        // 飞刀的命中按转圈大剑（20000064）的技能数据记
        blade.Init(_ctrl, Skill_20000064.ID, "Around_" + _fxName + "_" + _blades.Count);
        blade.SetUseLimits(SubSkillBase.UseLimits.None);
        blade.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy, false));
        blade.Fx = GamePool.instance.GetGO(_fxName, _active, GamePool.PoolType.Effect);
        // A trigger collider plus a kinematic Rigidbody lets Unity report trigger contacts while
        // the blade is moved by setting its transform.
        blade.Fx.AddComponent<SphereCollider>().isTrigger = true;
        blade.Fx.AddComponent<Rigidbody>().isKinematic = true;
        blade.Fx.AddComponent<SkillCollider.SkillCollider>();
        blade.AroundVelocity = 180f;
        // EnterAndStay with a 0.5 interval lets a blade that stays in contact with an enemy hit
        // again, throttled per target.
        blade.SetTriggers(
            new SkillTrigger_CheckCollider(1, blade, new SkillTriggerConditionBase(), SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, SkillTargetEnum.Enemy, 0.5f),
            new SkillTrigger.SkillTrigger_Hit(2, blade, new SkillTriggerConditionBase(), DamageType.AttackPercent, 1f, 999, "", new SkillEffect[0], ""));
        _blades.Add(blade);
        // Started with no SkillMain, so the blade is not in any component's _mains and is driven
        // only by this ring.
        blade.Start(null);
    }

    public void RemoveSkillBase()
    {
        if (_blades.Count > 0)
        {
            // The most recently added blade is removed first.
            SubSkillAround_Bullet blade = _blades[_blades.Count - 1];
            _blades.RemoveAt(_blades.Count - 1);
            blade.Finish(false);
        }
    }

    public void ActiveFx(bool active)
    {
        _active = active;
        foreach (SubSkillAround_Bullet blade in _blades)
        {
            if (blade.Fx != null)
            {
                blade.Fx.SetActive(active);
            }
        }
    }

    /// <summary>
    /// 飞刀均匀分布在圆上，半径和速度加上角色的加成
    /// </summary>
    public void OnUpdate()
    {
        if (_blades.Count == 0)
        {
            return;
        }
        BufferAddition add = _ctrl.TotalAddition.Add;
        // For example, the outer ring with KnifeRadius_1 at 0.3 orbits at 1.5 + 0.3 = 1.8.
        float radius = _radius + (_outside ? add.KnifeRadius_1 : add.KnifeRadius_2);
        // Speed is read from the first blade; 180 degrees per second with KnifeSpeed_1 at 0.5
        // becomes 270 degrees per second, about 4.5 degrees per frame at 60 fps.
        _angle += _blades[0].AroundVelocity * (1 + add.KnifeSpeed_1) * Time.deltaTime;
        for (int i = 0; i < _blades.Count; i++)
        {
            if (_blades[i].Fx == null)
            {
                continue;
            }
            // Blades are spaced evenly; with 3 blades the offsets are 0, 120 and 240 degrees added
            // to _angle.
            float a = _angle + 360f * i / _blades.Count;
            // Rotating Vector3.forward about Y places each blade on a horizontal circle around the
            // character's position.
            _blades[i].Fx.transform.position = _ctrl.SelfTrans.position + Quaternion.Euler(0, a, 0) * Vector3.forward * radius;
        }
    }
}
