/*
 * Kills every living player of a given team at once: each controller that isn't null and isn't
 * dead takes 999999999 damage, then the trigger ends and broadcasts the change with true.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillTrigger_KillAllPlayer : SkillTrigger.SkillTriggerBase
{
    int _teamId;
    public SkillTrigger_KillAllPlayer(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, int teamId) : base(index, subSkillBase, condition)
    {
        _teamId = teamId;
    }

    public override void Start()
    {
        base.Start();
        List<PlayerCtrl> teamPlayers = RoomDataManager.instance.GetTeamPlayerCtrl(_teamId);
        int count = teamPlayers.Count;
        for (int i = 0; i < count; i++)
        {
            // Null entries and players who are already dead are skipped.
            if (teamPlayers[i] != null && !teamPlayers[i].HasDead)
            {
                teamPlayers[i].OnDamage(999999999, "", null, 0, null,0);
            }
        }
        End();
    }

    public override void End()
    {
        base.End();
        _subSkill.Notify.broadcast(ConstDefine.E_Change_SkillTrigger, true);
    }
}
