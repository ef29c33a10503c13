/*
 * On start, sends three pooled ghost-trail effects from the owner toward spread-out points and
 * gives each one the local player and a scaled value. It then ends at once and broadcasts the
 * trigger change with true.
 */
using UnityEngine;

public class SkillTrigger_HealSelfOnKill : SkillTrigger.SkillTriggerBase
{
    int _value;

    public SkillTrigger_HealSelfOnKill(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, int[] param) : base(index, subSkillBase, condition)
    {
        // param[0] is scaled by 0.01 before it reaches SetEffect, so 25 becomes 0.25.
        _value = param[0];
    }

    public override void Start()
    {
        base.Start();
        Transform trans = _subSkill.Ctrl.transform;
        for (int i = 0; i < 3; i++)
        {
            GameObject effectGO = GamePool.instance.GetGO("Ghost_trail", true, GamePool.PoolType.Effect);
            // Random.Range on ints excludes its maximum, so trail i points i times 35–71 degrees
            // off forward, with the first always straight ahead, at a distance of 2–6 units.
            Vector3 targetPoint = trans.position + Quaternion.Euler(0, i * Random.Range(35, 72), 0) * trans.forward * Random.Range(2, 7);
            GhostTrail script = effectGO.GetComponent<GhostTrail>();
            script.Init(trans.position, targetPoint, PlayerCtrl.LocalPlayerInstance);
            script.SetEffect(_value*0.01f);
        }
        End();
    }

    public override void End()
    {
        base.End();
        SubSkill.Notify.broadcast(ConstDefine.E_Change_SkillTrigger, true);
    }
}
