/*
 * Base for one stage of a level that spawns monsters against an HP budget. SetBasicConfig takes
 * config strings, picks a monster region and derives TotalHp; the static _lastRegion makes
 * consecutive sub-missions avoid repeating a region. CheckTime spawns at GetSpawnPoint positions
 * and deducts each monster's HP until the budget runs out. Each monster carries a slice of the
 * mission's experience share, which PlayerDie sends to the console slider. SubMissionEnd hands
 * control to the manager's NextSubStep only once.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;

[Serializable]
public class RegionId
{
    public int MonsterId;
    public int LimitCount = -1;
    [HideInInspector]
    public int SpawnsTick = 1;
}

public abstract class SubMission : MonoBehaviour
{
    protected MissionState _missionState;
    public Vector2 SpawnRangeTime;
    public float MaxRange;
    protected float _nextSpawnTime;
    public int TotalHp;
    protected Transform _centerPoint;
    public Transform[] SpawnPoints;
    [Header("金币关卡")]
    public bool IsGoldMission;
    [Tooltip("怪物ID区间")]
    public List<RegionId> RegionIds;
    [Header("随机血量")]
    public bool RandomHp = true;
    protected bool error;
    public bool ShowWarnning;

    [HideInInspector]
    public float StartExpPercent;
    [HideInInspector]
    public float ExpPercent;
    [HideInInspector]
    public bool IsLastMap;
    protected float _hpRatio = 1;
    protected List<RegionId> _randomRegions = new List<RegionId>();
    protected int _backupTotalHp;
    /// <summary>
    /// Static, so the last chosen region carries over from one sub-mission to the next.
    /// </summary>
    protected static int _lastRegion;
    /// <summary>
    /// Copies the inspector TotalHp only if SetRegionIds has not already set _backupTotalHp.
    /// </summary>
    protected virtual void Start()
    {
        if (_backupTotalHp == 0)
        {
            _backupTotalHp = TotalHp;
        }
    }

    /// <summary>
    /// spawnTime is "min|max" seconds between spawns; an empty string keeps the serialized
    /// SpawnRangeTime.
    /// </summary>
    public void SetBasicConfig(string monsterIds, float maxRange, string spawnTime, bool isTD=false)
    {
        if (!string.IsNullOrEmpty(spawnTime))
        {
            var times = ValueParseTool.ToFloats(spawnTime, '|');
            SpawnRangeTime = new Vector2(times[0], times[1]);
        }
        MaxRange = maxRange;
        SetRegionIds(monsterIds, isTD);
    }

    /// <summary>
    /// With empty monsterIds, the serialized RegionIds and current _hpRatio are kept and only the
    /// HP budget is recomputed.
    /// </summary>
    public void SetRegionIds(string monsterIds, bool isTD)
    {
        if (!string.IsNullOrEmpty(monsterIds))
        {
            int[] ids = ValueParseTool.ToInts(monsterIds, '_');

            // A single id fixes the region. A range "a_b" picks at random among existing rows in
            // a..b, leaving out the last region; if none are left, the last region is kept.
            if (ids.Length == 1)
            {
                _lastRegion = ids[0];
            }
            else
            {
                _randomRegions.Clear();
                for (int i = ids[0]; i <= ids[1]; i++)
                {
                    if (i != _lastRegion)
                    {
                        RoguelikeData regionData = BaseRefDataSingleton<RefRoguelikeList, RoguelikeData>.Instance.Get(i);
                        if (regionData != null)
                        {
                            if (_lastRegion != i)
                            {
                                _randomRegions.Add(new RegionId()
                                {
                                    MonsterId = i
                                });
                            }
                        }
                    }
                }

                if (_randomRegions.Count > 0)
                {
                    _lastRegion = _randomRegions[UnityEngine.Random.Range(0, _randomRegions.Count)].MonsterId;
                }
            }

            // A region row replaces RegionIds and scales monster HP by its TotalHp column. Without
            // a row, the ratio falls back to 1 and RegionIds is left as it was.
            RoguelikeData dt = BaseRefDataSingleton<RefRoguelikeList, RoguelikeData>.Instance.Get(_lastRegion);
            if (dt != null)
            {
                RegionIds = new List<RegionId>(dt.ConvertToRegions(isTD));
                _hpRatio = dt.TotalHp;
            }
            else
            {
                _hpRatio = 1;
            }
        }
        // The budget is ceil(GetMaxHp(RegionIds) * ratio), so 1000 at ratio 1.5 gives 1500. A null
        // RegionIds gives 0, which stops spawning.
        TotalHp = _backupTotalHp = RegionIds != null ? Mathf.CeilToInt(BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.GetMaxHp(RegionIds)*_hpRatio) : 0;
    }

    protected virtual void ShowWarningUI(float warningTm = 1.5f, float moveTm = 1f)
    {
        BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.ShowWarning(true);
        MgrMusic.Instance.PlaySound(Vector3.zero, "Effect_Combat_Warning", 1, MgrMusic.SoundType.Sound2D, 1);
        if (PlayerButtonEventReg.instance != null)
        {
            PlayerButtonEventReg.instance.SetActive(false);
        }
        // The warning is hidden after warningTm seconds; player buttons are not turned back on
        // here.
        Timer.AddTimer(warningTm, "warning").OnCompleted(HideWarning);
    }

    protected void HideWarning()
    {
        BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.ShowWarning(false);
    }

    /// <summary>
    /// Any null entry in SpawnPoints sets error, which makes GetSpawnPoint use the physics search
    /// from then on.
    /// </summary>
    public virtual void SubMissionStart()
    {
        _missionState = MissionState.Start;
        _centerPoint = PlayerCtrl.LocalPlayerInstance.transform;
        if (SpawnPoints != null)
        {
            for (int i = 0, len = SpawnPoints.Length; i < len; i++)
            {
                if (SpawnPoints[i] == null)
                {
                    error = true;
                    Debug.LogError("有出生点是空的，会报错");
                }
            }
        }

        if (ShowWarnning)
        {
            ShowWarningUI();
        }
    }

    /// <summary>
    /// When the dead character's MonsterId is in this mission's regions, the console slider
    /// receives the ExpPercent stored on that character at spawn.
    /// </summary>
    public virtual void PlayerDie(string playerId)
    {
        CharacterBaseCtrl ctrl = RoomDataManager.instance.GetPlayerCtrl(playerId);
        if (ctrl != null && RegionIds != null)
        {
            for (int i = 0, len = RegionIds.Count; i < len; i++)
            {
                if (RegionIds[i].MonsterId == ctrl.ppData.MonsterId)
                {
                    BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.SetSlider(ctrl.ppData.ExpPercent);
                    break;
                }
            }
        }
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Deducts the monster's scaled HP from the budget. For example, with a budget of 1500 and Hp
    /// 400 at ratio 1.5, hp is 600 and 900 remains. The monster faces away from StartPoint, turned
    /// up to 75 degrees either way.
    /// </summary>
    protected virtual void SpawnMonster(Vector3 spawnPoint, out int hp)
    {
        if (TotalHp <= 0)
        {
            hp = 0;
            return;
        }
        MonsterData dt = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.GetByGroup(RegionIds);
        hp = dt != null ? Mathf.CeilToInt(dt.Hp*_hpRatio) : 0;
        TotalHp = Mathf.Max(0, TotalHp - hp);
        if (dt != null)
        {
            Quaternion rotation = Quaternion.LookRotation(spawnPoint - GameModeManager.Instance.CurMission.StartPoint.position);
            PlayerCtrl ctrl = RoomDataManager.instance.CreateMonster(dt, spawnPoint, new Vector3(0, rotation.eulerAngles.y + RandomTool.Range(-75, 75), 0), hp, true);
            // Score is MaxHealth/2000 rounded up and clamped to 1..20, so 9000 gives 5. The
            // experience slice is hp over the original budget times ExpPercent, so 600/1500 gives
            // 40%.
            ctrl.ppData.PlayerScore = Mathf.Clamp(Mathf.CeilToInt(ctrl.MaxHealth*1f/2000), 1, 20);
            ctrl.ppData.ExpPercent = hp*1f/_backupTotalHp * ExpPercent;
            // Large type-0 monsters, whose radius times last scale is at least 1.3, push the next
            // spawn back by another random interval.
            if (dt.Type == 0)
            {
                float[] collScales = ValueParseTool.ToFloats(dt.Scale, '|');
                if (dt.Radius * collScales[collScales.Length - 1] >= 1.3f)
                {
                    _nextSpawnTime += RandomTool.Range(SpawnRangeTime.x, SpawnRangeTime.y);
                }
            }
        }
        else
        {
            hp = 0;
        }
    }

    /// <summary>
    /// The state check makes NextSubStep run once per sub-mission. On the last map, the slider is
    /// first set to this mission's end value.
    /// </summary>
    public virtual void SubMissionEnd()
    {
        if (_missionState != MissionState.End)
        {
            _missionState = MissionState.End;
            if (IsLastMap)
            {
                BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.SetAbsSlider(StartExpPercent + ExpPercent, 0);
            }
            GameModeManager.Instance.CurMission.NextSubStep();
        }
    }

    /// <summary>
    /// Runs only in MissionStart mode while budget remains. GetSpawnPoint reschedules
    /// _nextSpawnTime itself, so a failed pick, which returns the zero vector, still waits a full
    /// interval.
    /// </summary>
    public virtual void CheckTime()
    {
        if (GameModeManager.Instance.GameMode.CurModeState != GameModeBase.ModeState.MissionStart || TotalHp <= 0)
        {
            return;
        }

        if (Time.time > _nextSpawnTime)
        {
            var pos = GetSpawnPoint();
            int hp = 0;
            if (pos!= Vector3.zero)
            {
                SpawnMonster(pos, out hp);
            }
        }
    }

    /// <summary>
    /// Vector3.zero means no point was found. Authored points are used unless there are none or
    /// error is set. Otherwise it gathers SpawnPointConfig points on layer 10 colliders within 18
    /// units horizontally of StartPoint, adds all camera-wall points, and picks one at height 0.8.
    /// </summary>
    public virtual Vector3 GetSpawnPoint()
    {
        _nextSpawnTime = Time.time + RandomTool.Range(SpawnRangeTime.x, SpawnRangeTime.y);
        var length = 0;
        if (SpawnPoints != null)
        {
            length = SpawnPoints.Length;
        }
        Vector3 spawnPoint = Vector3.zero;
        if (!error && length > 0)
        {
            var index = RandomTool.Range(0, length);
            spawnPoint = SpawnPoints[index].position;
        }
        else
        {
            List<Transform> spawnPoints = new List<Transform>();
            float sphereRange = 18f;
            Vector3 startPos = GameModeManager.Instance.CurMission.StartPoint.position;
            startPos.y = 2.25f;
            var configArr = Physics.SphereCastAll(startPos, sphereRange, Vector3.down, 0.5f, 1 << 10);

            for (int i = 0, len = configArr.Length; i < len; i++)
            {
                var config = configArr[i].collider.GetComponent<SpawnPointConfig>();
                if (config != null)
                {
                    for (int j = 0, len1 = config.SpawnPoints.Length; j < len1; j++)
                    {
                        Vector3 vec = config.SpawnPoints[j].position - GameModeManager.Instance.CurMission.StartPoint.position;
                        vec.y = 0;
                        if (vec.sqrMagnitude <= sphereRange * sphereRange)
                        {
                            spawnPoints.Add(config.SpawnPoints[j]);
                        }
                    }
                }
            }

            var wallConfig = GameCamera.instance.CamWall.GetComponent<SpawnPointConfig>();
            spawnPoints.AddRange(wallConfig.SpawnPoints);
            if (spawnPoints.Count > 0)
            {
                var index = RandomTool.Range(0, spawnPoints.Count);
                spawnPoint = spawnPoints[index].transform.position;
                spawnPoint.y = 0.8f;
            }
        }
        
        return spawnPoint;
    }
    
    public void MonsterDie(Vector3 pos, int gold)
    {
        BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.AddGold(RewardType.Gold, pos, gold, 20);
    }
}
