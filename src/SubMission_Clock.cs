/// <summary>
/// 限时关卡
/// </summary>
public class SubMission_Clock : SubMission
{


    public float TotalTime = 10;    //需要生存的总时间

    /// <summary>
    /// Seconds survived; reset in SubMissionStart and advanced in Update.
    /// </summary>
    float _curTime;

    /// <summary>
    /// 初始化Clock
    /// </summary>
    public void Init(float time, string monsterIds, float maxRange, string spawnTime, bool isTD = false)
    {
        TotalTime = time;
        SetBasicConfig(monsterIds, maxRange, spawnTime, isTD);
        // A time of 0 or less is derived from the spawn config as SpawnRangeTime.y times each
        // region's LimitCount, summed: y = 2 with counts 5 and 3 gives 16 seconds.
        if (TotalTime <= 0)
        {
            TotalTime = 0;
            foreach (var item in RegionIds)
            {
                TotalTime += SpawnRangeTime.y * item.LimitCount;
            }
        }
    }

    public override void SubMissionStart()
    {
        base.SubMissionStart();
        _curTime = 0;
    }

    protected override void Update()
    {
        if (_missionState != MissionState.Start)
        {
            return;
        }
        CheckTime();
        _curTime += UnityEngine.Time.deltaTime;
        // Ends on the first frame where the elapsed time reaches TotalTime.
        if (_curTime >= TotalTime)
        {
            SubMissionEnd();
        }
    }

    public override void SubMissionEnd()
    {
        base.SubMissionEnd();
    }
}
