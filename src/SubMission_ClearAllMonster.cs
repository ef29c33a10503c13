/*
 * Ends the sub-mission once the local player has no living enemies and the base class's TotalHp is
 * at or below zero. The check runs on start, once a second from Update while the mission is in the
 * Start state, and on each death after TotalHp is used up.
 */
using UnityEngine;
/// <summary>
/// 清空当前小关卡区域怪物
/// 防止刷怪点刷新速度超过清怪速度而无法通过关卡
/// 判断所有怪物死亡就通过（通关条件写死）
/// </summary>
public class SubMission_ClearAllMonster : SubMission
{
    /// <summary>
    /// Seconds since the last periodic check. The surplus over 1 is kept, so 1.02 leaves 0.02.
    /// </summary>
    float _time;

    /// <summary>
    /// 初始化ClearAllMontster
    /// </summary>
    public void Init(string monsterIds, float maxRange, string spawnTime)
    {
        SetBasicConfig(monsterIds, maxRange, spawnTime);
    }

    public override void SubMissionStart()
    {
        base.SubMissionStart();
        Check();
    }

    protected override void Update()
    {
        if (_missionState != MissionState.Start)
        {
            return;
        }
        CheckTime();
        _time += Time.deltaTime;
        if (_time >= 1)
        {
            _time -= 1;
            Check();
        }
    }
    public override void PlayerDie(string playerId)
    {
        base.PlayerDie(playerId);
        if (TotalHp > 0) 
        {   
            return;
        }
        // Checks at once and restarts the one-second wait.
        _time = 0;
        Check();
    }

    public override void SubMissionEnd()
    {
        base.SubMissionEnd();
        // Gold missions strip the local player's Invincible buff on the way out.
        if (IsGoldMission)
        {
            PlayerCtrl.LocalPlayerInstance.BuffManager.RemoveBuffByType(SkillEffectType.Invincible);
        }
    }

    void Check()
    {
        if (RoomDataManager.instance.GetPlayersBySkillTarget(PlayerCtrl.LocalPlayerInstance.ppData.TeamID, PlayerCtrl.LocalPlayerInstance.OwnerID, SkillTargetEnum.Enemy, true).Count <= 0 && TotalHp <= 0)
        {
            SubMissionEnd();
        }
    }
}
