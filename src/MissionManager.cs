/*
 * Drives one level's run. At load it reads the level's config row, then either keeps the scene's
 * authored sub-missions or rebuilds them from mission config rows, and splits the level's battle
 * experience across them. Init places the player, and FixedUpdate plays a 1.5-second intro before
 * starting the first sub-mission. When a SubMission ends it calls NextSubStep, which moves
 * _subMissionIndex through Missions. After the last one, NextSubStep spawns a lottery model, ends
 * the battle and opens the door or ends the mode, or ends the mission outright. _curSubMission
 * stays null until Init runs, so FixedUpdate does nothing before that.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using Random = UnityEngine.Random;

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Values match the MissonType column of mission config rows; InitMissions casts that column
    /// straight to this enum, and only some members have a case there.
    /// </summary>
    public enum MissionType
    {
        ClearAllMonster = 0,
        ReachPos = 1,
        Clock = 2,
        ClearFixedMonster = 3,
        Boss = 4,
        GoldMission = 5,
        TD = 6,
        Guide_GoToPos = 7,
        Adventure = 8,
    }

    /// <summary>
    /// Sub-mission currently running; it is null until Init, which keeps FixedUpdate idle.
    /// </summary>
    protected SubMission _curSubMission;
    public SubMission CurSubMission { get { return _curSubMission; } }
    public SubMission[] Missions;
    public Transform RoleStartTrans;
    public Transform StartPoint;
    public Transform[] FixedPoints;

    public List<Transform> SpawnPoints;
    public Door Door;
    private int _subMissionIndex;
    public int SubMissionIndex => _subMissionIndex;
    /// <summary>
    /// Set in Init when the level's GameEvent is "Boss" and it is not the chapter's last level;
    /// cleared once the lottery model is spawned, so that happens at most once per run.
    /// </summary>
    private bool _hasLottery;
    /// <summary>
    /// Intro state: _curTime accumulates in FixedUpdate, _showFx marks that the 0.5 s effect has
    /// played, and _gameStart marks that the 1.5 s start step has run.
    /// </summary>
    private bool _gameStart;
    private bool _showFx;
    private float _curTime;
    private LevelData _level;

    public LevelData LevelDt => _level;
    private int _levelEvent;
    private int _levelId;
    public int LevelId => _levelId;
    /// <summary>
    /// Removes the object named "Main Camera" immediately rather than at frame end, and hides every
    /// fixed point and the door.
    /// </summary>
    private void Awake()
    {
        DestroyImmediate(GameObject.Find("Main Camera"));
        int len = FixedPoints.Length;
        for (int i = 0; i < len; i++)
        {
            FixedPoints[i].gameObject.SetActive(false);
        }

        _subMissionIndex = 0;
        Door.gameObject.SetActive(false);
    }

    /// <summary>
    /// SaveData fills a fresh GameProgressData, which is then stored as JSON in
    /// GameDataManager.GameProgressData.
    /// </summary>
    private void BackupData()
    {
        GameProgressData gameProgressData = new GameProgressData();
        gameProgressData.SaveData();
        GameDataManager.GameProgressData = JsonUtility.ToJson(gameProgressData);
        DebugGame.Log(gameProgressData, DebugColor.Purple);
    }
    /// <summary>
    /// The A* graph is scanned before any sub-mission is built, and nearest-node lookups farther
    /// than 5 units from the graph find no node. InitMissions must run before the lottery check
    /// because it loads _level, which that check reads.
    /// </summary>
    public void Init(int levelId, int level)
    {
        AstarPath.active.Scan();
        AstarPath.active.maxNearestNodeDistance = 5f;
        _levelId = levelId;
        InitMissions();
        
        _subMissionIndex = 0;

        int levelCount = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.GetLevelCount(_level.Chapter);
        // With 10 levels in the chapter, a Boss event on level 5 sets the flag and one on level 10
        // does not.
        _hasLottery = _level.GameEvent.Equals("Boss") && level != levelCount;
        _curSubMission = Missions[_subMissionIndex];
        PlayerCtrl.LocalPlayerInstance.gameObject.SetActive(true);

        if (PlayerButtonEventReg.instance != null)
        {
            PlayerButtonEventReg.instance.SetActive(false);
        }

        PlayerCtrl.LocalPlayerInstance.modelEntity.Animator.Play("Arrive", 0, 0);
        // The player starts 20 units above RoleStartTrans at 90 degrees yaw, with IsGround cleared
        // below, while the Arrive animation plays from its start.
        PlayerCtrl.LocalPlayerInstance.transform.SetPositionAndRotation(RoleStartTrans.position + Vector3.up * 20, Quaternion.Euler(0, 90, 0));
        PlayerCtrl.LocalPlayerInstance.Notify.broadcast((ushort)Notifier.BattleStart);
        PlayerCtrl.LocalPlayerInstance.IsGround = false;
        LoadingCanvas.Instance.OnClose();
        // Progress is backed up only in solo mode and only for a level number above 0.
        if (GameModeManager.Instance.GameMode is GameModeSolo && level > 0)
        {
            BackupData();
        }
    }

    /// <summary>
    /// Reached from SubMission.SubMissionEnd. While a later sub-mission remains it starts that one;
    /// the bound is read from GameModeManager's current mission. After the last one, exactly one of
    /// three endings runs: the lottery, the closed-door ending, or the mission end when the door is
    /// already open.
    /// </summary>
    public void NextSubStep()
    {
        _subMissionIndex++;
        if (_subMissionIndex <= GameModeManager.Instance.CurMission.Missions.Length - 1)
        {
            _curSubMission = Missions[_subMissionIndex];
            _curSubMission.SubMissionStart();
            return;
        }

        // The lottery needs both this level's flag and GameDataManager.HasLottery equal to 1. Both
        // are cleared here, and the method returns without ending the mission.
        if (_hasLottery && GameDataManager.HasLottery == 1)
        {
            PlayerCtrl.LocalPlayerInstance.Notify.broadcast((ushort)Notifier.BattleEnd, true);
            _hasLottery = false;
            var go = GamePool.instance.GetGO("Roundabout", true, GamePool.PoolType.Model);
            // The lottery model is placed 5 units in front of the door at height 20 and turned to
            // the door's yaw.
            Vector3 pos = Door.transform.position + Door.transform.forward*5f;
            pos.y = 20;
            go.transform.position = pos;
            go.transform.rotation = Quaternion.Euler(0f, Door.transform.eulerAngles.y, 0f);
            go.GetComponent<LotteryModel>().Init(pos);
            GameDataManager.HasLottery = 0;
            return;
        }

        // With the door still closed, every player the room returns as a teammate of the local
        // player takes 999999 damage and the battle ends.
        if (!Door.Open)
        {
            List<PlayerPrivateData> teammates = RoomDataManager.instance.GetPlayersBySkillTarget(PlayerCtrl.LocalPlayerInstance.ppData.TeamID,
                PlayerCtrl.LocalPlayerInstance.OwnerID, SkillTargetEnum.Teammate, true);
            for (int i = 0, len = teammates.Count; i < len; i++)
            {
                teammates[i].BaseCtrl.OnDamage(999999);
            }

            PlayerCtrl.LocalPlayerInstance.Notify.broadcast((ushort)Notifier.BattleEnd, true);

            // The next level is looked up as _levelId + 1. The door opens only if that row exists
            // in the same chapter; a missing row or a new chapter ends the mission instead.
            LevelData nextLevelData = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(_levelId + 1);
            if (nextLevelData != null && nextLevelData.Chapter == _level.Chapter)
            {
                Door.OpenDoor();
                return;
            }
            GameModeManager.Instance.GameMode.MissionEnd();
            return;
        }

        // When the door is already open, this stops the active skill, ends the mission and sets
        // HasLottery back to 1 for the lottery check above.
        PlayerCtrl.LocalPlayerInstance.SkillComponent.StopActiveSkill();
        GameModeManager.Instance.GameMode.MissionEnd();
        GameDataManager.HasLottery = 1;
    }

    /// <summary>
    /// In FixedUpdate, Time.deltaTime returns the fixed step, so _curTime counts simulated seconds.
    /// At 0.5 s the start effect, sound and camera shake play once. At 1.5 s the game starts, and
    /// from then on this method does nothing.
    /// </summary>
    private void FixedUpdate()
    {
        if (_curSubMission == null)
        {
            return;
        }
        if (!_gameStart)
        {
            _curTime += Time.deltaTime;
            if (!_showFx && _curTime >= 0.5f)
            {
                _showFx = true;
                var go = GamePool.instance.GetGO("109018", true, GamePool.PoolType.Effect);
                go.transform.position = PlayerCtrl.LocalPlayerInstance.SelfTrans.position;
                MgrMusic.Instance.PlaySound(Vector3.zero, "Effect_Combat_Start", 1, MgrMusic.SoundType.Sound2D, 1);
                GameCamera.instance.ShakeCamera(0.3f, 0.3f);
            }
            if (_curTime >= 1.5f)
            {
                _gameStart = true;
                // Level 1 opens SkillPanel2 instead of setting MissionStart, so
                // SubMission.CheckTime spawns nothing until that mode state is set elsewhere.
                if (_level.Level == 1)
                {
                    GameModeManager.Instance.UIFightBase.SkillPanel2.OnOpen(false);
                }
                else
                {
                    GameModeManager.Instance.GameMode.SetModeState(GameModeBase.ModeState.MissionStart);
                }
                if (PlayerButtonEventReg.instance != null)
                {
                    PlayerButtonEventReg.instance.SetActive(true);
                }

                (PlayerCtrl.LocalPlayerInstance.SkillComponent as SkillComponent_Normal).Around_Outside.ActiveFx(true);
                (PlayerCtrl.LocalPlayerInstance.SkillComponent as SkillComponent_Normal).Around_Inside.ActiveFx(true);
                _curSubMission.SubMissionStart();
            }
        }
    }

    /// <summary>
    /// Sums straight-line distances from StartPoint through each remaining ReachPos sub-mission in
    /// order and skips other types. For example, with StartPoint at the origin and targets at
    /// (3,0,4) then (3,0,10), the sum is 5 + 6 = 11.
    /// </summary>
    private float CalcPathLength()
    {
        float length = 0;
        Vector3 sPos = StartPoint.position;

        for (int i = _subMissionIndex; i < GameModeManager.Instance.CurMission.Missions.Length; i++)
        {
            SubMission_ReachPos subMission = Missions[i] as SubMission_ReachPos;
            if (subMission != null)
            {
                length += Vector3.Distance(subMission.transform.position, sPos);
                sPos = subMission.transform.position;
            }
        }

        return length;
    }

    /// <summary>
    /// Loads _level and returns, leaving Missions untouched, if the row is missing. subMissionList
    /// gathers the sub-missions that receive a share of the level's battle experience.
    /// </summary>
    private void InitMissions()
    {
        _level = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(_levelId);
        if (_level == null)
        {
            return;
        }
        List<SubMission> subMissionList = new List<SubMission>();
        var count = Missions.Length;
        // Levels whose ResName contains any of these markers keep the scene's authored Missions.
        // Among those, only non-null missions that have monster HP, or that are Boss missions,
        // share experience.
        if (_level.ResName.Contains("Endless") || _level.ResName.Contains("Test") || _level.ResName.Contains("_Guide") || _level.ResName.Contains("_TD") || _level.ResName.Contains("_Gold"))
        {
            for (int i = 0; i < count; i++)
            {
                var subMission = Missions[i];
                if (subMission != null)
                {
                    if (subMission.TotalHp != 0 || subMission is SubMission_Boss)
                    {
                        subMissionList.Add(subMission);
                    }
                }
            }

            if (_level.ResName.Contains("_TD"))
            {
                // Mission config ids are chapter*1000 + level*10 + n, so chapter 2 level 3 starts
                // at 2031. Each authored mission with HP must be a SubMission_Clock, or the loop
                // stops there. mId advances only when a row exists, and isTD is true when the
                // row's MaxRange is 0.
                int mId = _level.Chapter * 1000 + _level.Level * 10 + 1;
                for (int i = 0; i < count; i++)
                {
                    var subMission = Missions[i];
                    if (subMission != null)
                    {
                        if (subMission.TotalHp != 0)
                        {
                            var td = subMission as SubMission_Clock;
                            if (td == null)
                            {
                                break;
                            }

                            MissionConfigData dt = BaseRefDataSingleton<RefMissionConfigList, MissionConfigData>.Instance.Get(mId);
                            if (dt != null)
                            {
                                td.Init(0, dt.MonsterIds, dt.MaxRange, dt.SpawnTime, dt.MaxRange==0);

                                mId += 1;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // All other levels rebuild from config. Start positions are parsed from '|'-separated
            // strings, and the authored missions are destroyed; Destroy defers the removal to the
            // end of the frame.
            StartPoint.position = ValueParseTool.ToVector(_level.CamStartPos, '|');
            RoleStartTrans.position = ValueParseTool.ToVector(_level.RoleStartPos, '|');
            for (int i = 0; i < count; i++)
            {
                Destroy(Missions[i].gameObject);
            }

            // This covers up to ten config rows, for example 2031 to 2040. Missing rows and rows
            // of type -1 are skipped, and index counts only the rows used, so names stay
            // consecutive.
            int minId = _level.Chapter * 1000 + _level.Level * 10 + 1;
            int maxId = _level.Chapter * 1000 + _level.Level * 10 + 10;
            List<SubMission> newMissions = new List<SubMission>();
            int index = 1;
            for (int i = minId; i <= maxId; i++)
            {
                MissionConfigData dt = BaseRefDataSingleton<RefMissionConfigList, MissionConfigData>.Instance.Get(i);
                if (dt == null || dt.MissonType == -1)
                {
                    continue;
                }

                GameObject subMissionGo = new GameObject(string.Format("Mission{0}", index));
                index++;
                // Types without a case below add no sub-mission.
                MissionType missionType = (MissionType)dt.MissonType;
                switch (missionType)
                {
                    case MissionType.ReachPos:
                        SubMission_ReachPos subMission_ReachPos = subMissionGo.AddComponent<SubMission_ReachPos>();
                        subMission_ReachPos.transform.parent = transform;
                        subMission_ReachPos.Init(ValueParseTool.ToVector(dt.MissionParam, '|'), dt.MonsterIds, dt.MaxRange, dt.SpawnTime);
                        newMissions.Add(subMission_ReachPos);
                        if (subMission_ReachPos.TotalHp != 0)
                        {
                            subMissionList.Add(subMission_ReachPos);
                        }

                        break;
                    case MissionType.ClearFixedMonster:
                        SubMission_ClearFixedMonster subMission_ClearFixedMonster = subMissionGo.AddComponent<SubMission_ClearFixedMonster>();
                        subMission_ClearFixedMonster.transform.parent = transform;
                        subMission_ClearFixedMonster.Init(ValueParseTool.ToInt(dt.MissionParam), dt.MonsterIds, dt.MaxRange, dt.SpawnTime);
                        newMissions.Add(subMission_ClearFixedMonster);
                        if (subMission_ClearFixedMonster.TotalHp != 0)
                        {
                            subMissionList.Add(subMission_ClearFixedMonster);
                        }

                        break;
                    case MissionType.Clock:
                        SubMission_Clock subMission_Clock = subMissionGo.AddComponent<SubMission_Clock>();
                        subMission_Clock.transform.parent = transform;
                        subMission_Clock.Init(ValueParseTool.ToInt(dt.MissionParam), dt.MonsterIds, dt.MaxRange, dt.SpawnTime, false);
                        newMissions.Add(subMission_Clock);
                        if (subMission_Clock.TotalHp != 0)
                        {
                            subMissionList.Add(subMission_Clock);
                        }

                        break;
                    case MissionType.ClearAllMonster:
                        SubMission_ClearAllMonster subMission_Monster = subMissionGo.AddComponent<SubMission_ClearAllMonster>();
                        subMission_Monster.transform.parent = transform;
                        subMission_Monster.Init(dt.MonsterIds, dt.MaxRange, dt.SpawnTime);
                        newMissions.Add(subMission_Monster);
                        if (subMission_Monster.TotalHp != 0)
                        {
                            subMissionList.Add(subMission_Monster);
                        }

                        break;
                    case MissionType.Boss:
                        // The Boss parameter is split on '|': its first part is an int and its
                        // second a vector whose parts are split by ':'. Boss and Adventure
                        // missions always get an experience share, other types only when TotalHp
                        // is nonzero.
                        string[] datas = ValueParseTool.ToStrs(dt.MissionParam, '|');
                        SubMission_Boss subMission_MonsterBoss = subMissionGo.AddComponent<SubMission_Boss>();
                        subMission_MonsterBoss.transform.parent = transform;
                        subMission_MonsterBoss.Init(ValueParseTool.ToInt(datas[0]), ValueParseTool.ToVector(datas[1], ':'), dt.MonsterIds, dt.MaxRange, dt.SpawnTime);
                        newMissions.Add(subMission_MonsterBoss);
                        subMissionList.Add(subMission_MonsterBoss);
                        break;
                    case MissionType.Adventure:
                        SubMission_Adventure subMission_Adventure = subMissionGo.AddComponent<SubMission_Adventure>();
                        subMission_Adventure.transform.parent = transform;
                        subMission_Adventure.Init(LevelDt.Chapter, ValueParseTool.ToInt(dt.MissionParam));
                        newMissions.Add(subMission_Adventure);
                        subMissionList.Add(subMission_Adventure);
                        break;
                }
            }

            // A trailing ClearAllMonster with no monsters is always appended, so Missions always
            // ends with this empty step.
            GameObject lastGo = new GameObject(string.Format("Mission{0}", newMissions.Count + 1));
            SubMission_ClearAllMonster lastPoint = lastGo.AddComponent<SubMission_ClearAllMonster>();
            lastPoint.transform.parent = transform;
            lastPoint.Init("", 0, "");
            newMissions.Add(lastPoint);
            Missions = newMissions.ToArray();
            // With more than two entries, the last configured sub-mission (just before the
            // trailing one) shows the warning; with exactly two, the single configured one does
            // not.
            if (Missions.Length > 2)
            {
                Missions[Missions.Length - 2].ShowWarnning = true;
            }
            else if (Missions.Length == 2)
            {
                Missions[0].ShowWarnning = false;
            }
        }

        // With n sub-missions and n > 1, the first n-1 split 75% of BattleExp equally, each
        // getting (0.85-0.1)/(n-1), and the last gets 25%. Every start value is offset by the
        // console slider's current value. Example with n=4, BattleExp 1 and slider 0: starts are
        // 0, 0.25 and 0.5 with 0.25 each, and the last starts at 0.75 with 0.25.
        int subMissionCount = subMissionList.Count;
        if (subMissionCount > 1)
        {
            float tPercent = (0.85f - 0.1f) / (subMissionCount - 1);
            for (int i = 0; i < subMissionCount; i++)
            {
                if (i == subMissionCount - 1)
                {
                    subMissionList[i].IsLastMap = true;
                    subMissionList[i].StartExpPercent = BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.mono.slider.value + (_level.BattleExp*0.75f);
                    subMissionList[i].ExpPercent = (_level.BattleExp*0.25f);
                }
                else
                {
                    subMissionList[i].StartExpPercent = BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.mono.slider.value + _level.BattleExp * tPercent * i;
                    subMissionList[i].ExpPercent = _level.BattleExp * tPercent;
                }
            }
        }
        else if (subMissionCount == 1)
        {
            subMissionList[0].IsLastMap = true;
            subMissionList[0].StartExpPercent = BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.mono.slider.value;
            subMissionList[0].ExpPercent = _level.BattleExp;
        }

        // The camera targets the StartPoint of GameModeManager's current mission.
        GameCamera.instance.SetTarget(GameModeManager.Instance.CurMission.StartPoint);
    }
}
