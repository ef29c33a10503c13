/*
 * Ends the sub-mission once the base TotalHp is used up and the living enemies' summed health has
 * fallen to EndTotalHp or below, so some monsters may still be alive at the end. Init scales the
 * allowed remainder with the level. Check runs once a second from Update and on every death; no
 * check runs at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubMission_ClearFixedMonster : SubMission
{


    public int EndTotalHp = 0;   //剩余总血量
    float _time;
    /// <summary>
    /// Rebuilt from zero on every Check.
    /// </summary>
    private int _curRemainHp;

    /// <summary>
    /// The allowed remaining HP grows 5% per level after the first: remainHp 1000 at LevelId 5
    /// gives 1000 × 1.2 = 1200.
    /// </summary>
    public void Init(int remainHp, string monsterIds, float maxRange, string spawnTime)
    {
        //加根据关卡的难度增加要清的怪物血量
        EndTotalHp = Mathf.RoundToInt(remainHp * (1+(GameModeManager.Instance.CurMission.LevelId - 1)*0.05f));

        SetBasicConfig(monsterIds, maxRange, spawnTime);
    }

    public override void SubMissionStart()
    {
        base.SubMissionStart();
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
        // Resets the timer so the next periodic check comes a full second after this one.
        _time = 0;
        Check();
    }

    void Check()
    {
        List<PlayerPrivateData> enemies = RoomDataManager.instance.GetPlayersBySkillTarget(PlayerCtrl.LocalPlayerInstance.ppData.TeamID, PlayerCtrl.LocalPlayerInstance.OwnerID, SkillTargetEnum.Enemy, true);
        int count = enemies.Count;
        // The living enemies' HP is counted at each check: on a death and once a second.
        _curRemainHp = 0;
        for(int i = 0; i < count; i++)
        {
            _curRemainHp += enemies[i].BaseCtrl.Health;
        }
        if (TotalHp <= 0 && _curRemainHp <= EndTotalHp) 
        {
            SubMissionEnd();
        }
    }

    public override void SubMissionEnd()
    {
        base.SubMissionEnd();
    }
}
