/*
 * Records in the sub-skill's shared HitHistory table when the current target may next be hit,
 * keyed by the target's owner ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillTrigger_IgnoreTarget : SkillTrigger.SkillTriggerBase
{
    float _checkInterval;
    public SkillTrigger_IgnoreTarget(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float checkInterval) : base(index, subSkillBase, condition)
    {
        _checkInterval = checkInterval;
    }

    public override void Start()
    {
        base.Start();
        Dictionary<string, float> hisDic = _subSkill.HitHistory;
        CharacterBaseCtrl hitCtrl = RoomDataManager.instance.GetPlayerCtrl(_subSkill.SkillTarget.TargetId);
        if(hitCtrl == null)
        {
            // If no controller exists for the target ID, the trigger broadcasts the change with
            // false and leaves the table untouched.
            SubSkill.Notify.broadcast(ConstDefine.E_Change_SkillTrigger, false); ;
            return;
        }
        float nextHitTime;
        if (hisDic.ContainsKey(hitCtrl.OwnerID))
        {
            nextHitTime = hisDic[hitCtrl.OwnerID];
            if (Time.time > nextHitTime)//当前时间大于下一次可伤害时间则技能可造成伤害
            {
                // With an interval of 0.5, an entry of 10.5 is moved to 11.3 at time 10.8, but is
                // left alone at time 10.3.
                hisDic[hitCtrl.OwnerID] = Time.time + _checkInterval;
            }
        }
        else
        {
            // A target seen for the first time gets an entry of now plus the interval.
            hisDic.Add(hitCtrl.OwnerID, Time.time + _checkInterval);
        }
    }
}
