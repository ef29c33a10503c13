/*
 * Holds the scene-side pieces of a level: a reach-the-point sub-mission, a lottery pickup that
 * advances the mission, boss and overhead health bars with the factories that create them, a
 * lazily created loading overlay, and handles for the player's button area and the level-select
 * window. The sub-mission and the lottery both poll the local player's position every frame and
 * measure distance on the XZ plane only, so height differences never block completion. Each hands
 * control back to the mission flow once: the sub-mission through SubMissionEnd and the lottery
 * through CurMission.NextSubStep.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 子任务状态
/// </summary>
public enum MissionState
{
    None,
    Start,
    End,
}

/// <summary>
/// 场景里的出生点组
/// </summary>
public class SpawnPointConfig : MonoBehaviour
{
    public Transform[] SpawnPoints;
}

/// <summary>
/// 到达目的地：边刷怪，主角走到目标点 MaxRange 以内时完成
/// </summary>
public class SubMission_ReachPos : SubMission
{
    /// <summary>
    /// Only x and z are compared against the player, so the y of this point has no effect on
    /// completion.
    /// </summary>
    public Vector3 TargetPos;

    public void Init(Vector3 pos, string monsterIds, float maxRange, string spawnTime)
    {
        TargetPos = pos;
        SetBasicConfig(monsterIds, maxRange, spawnTime);
    }

    protected override void Update()
    {
        // Outside the Start state nothing is checked, so the goal cannot complete before the
        // sub-mission begins or again after it has ended.
        if (_missionState != MissionState.Start)
        {
            return;
        }
        // Timed spawning runs before the distance test, so the spawn timer still advances on the
        // frame the goal is reached.
        CheckTime();
        if (SkillTools.XZMagnitude(PlayerCtrl.LocalPlayerInstance.SelfTrans.position, TargetPos) <= MaxRange)
        {
            SubMissionEnd();
        }
    }
}

/// <summary>
/// 转盘抽奖：落到地面，主角走近时从抽奖表抽一个奖励，然后继续下一步
/// </summary>
public class LotteryModel : MonoBehaviour
{
    /// <summary>
    /// Pickup distance, measured on the XZ plane.
    /// </summary>
    public float Radius = 3f;
    public int LotteryId = 1;
    private bool _check;

    public void Init(Vector3 pos)
    {
        transform.position = pos;
        // Casts straight down up to 50 units against the single layer in the mask; on a miss the
        // model stays at pos in mid-air.
        if (Physics.Raycast(new Ray(pos, Vector3.down), out RaycastHit hit, 50f, 1 << 18))
        {
            transform.position = hit.point;
        }
        // Checking starts only after Init, so a model that was never initialised never triggers.
        _check = true;
    }

    private void Update()
    {
        if (_check && SkillTools.XZMagnitude(transform.position, PlayerCtrl.LocalPlayerInstance.SelfTrans.position) <= Radius)
        {
            // Cleared first so the reward, the recycle and the next sub-step each happen once even
            // if the object lingers another frame.
            _check = false;
            RewardData reward = RefLotteryList.Instance.Random(RefLotteryList.Instance.GetByLotteryId(LotteryId)[0]);
            // A null draw gives no reward, but the object is still recycled and the mission still
            // advances.
            if (reward != null)
            {
                GameModeManager.Instance.UIFightBase.ResultPanel.AddExpAndReward(0, new List<int> { reward.ID });
            }
            GamePool.instance.RecycleGO(name, transform);
            GameModeManager.Instance.CurMission.NextSubStep();
        }
    }
}

/// <summary>
/// 首领血条
/// </summary>
public class HpBarCtrl : MonoBehaviour
{
    public int MonsterId;
    public int MaxHp;
    public int CurHp;

    public void Init(int monsterId, int maxHp)
    {
        MonsterId = monsterId;
        // A boss bar always starts full.
        MaxHp = CurHp = maxHp;
        gameObject.SetActive(true);
    }

    public void SetValue(int hp)
    {
        // Keeps CurHp within 0..MaxHp, so overkill shows as 0 rather than a negative value.
        CurHp = Mathf.Clamp(hp, 0, MaxHp);
    }

    public void Clear()
    {
        CurHp = 0;
        gameObject.SetActive(false);
    }
}

/// <summary>
/// 角色头上的血条：跟随角色的血量
/// </summary>
public class HpBar : MonoBehaviour
{
    public float Percent = 1f;
    private CharacterBaseCtrl _ctrl;

    public void Init(CharacterBaseCtrl ctrl)
    {
        _ctrl = ctrl;
    }

    private void LateUpdate()
    {
        // The bar destroys itself once its character is gone, so callers never need to clean it
        // up.
        if (_ctrl == null)
        {
            Destroy(gameObject);
            return;
        }
        // The float cast avoids integer division and Max(1, ...) avoids dividing by zero; Health
        // 30 with MaxHealth 120 gives 0.25.
        Percent = (float)_ctrl.Health / Mathf.Max(1, _ctrl.MaxHealth);
        transform.position = _ctrl.modelEntity.Transform_HpBar.position;
    }
}

/// <summary>
/// 界面上的血条（召唤物和分裂的首领）
/// </summary>
public class HpUIRoot
{
    public static readonly HpUIRoot Instance = new HpUIRoot();

    public HpBar Get(string ownerId)
    {
        return new GameObject("HpBar_" + ownerId).AddComponent<HpBar>();
    }
}

/// <summary>
/// 场景里的血条（普通怪物），带渲染顺序
/// </summary>
public class HpUIRoot_3D
{
    public static readonly HpUIRoot_3D Instance = new HpUIRoot_3D();

    public HpBar Get(string ownerId, int renderQ)
    {
        return new GameObject("HpBar3D_" + ownerId).AddComponent<HpBar>();
    }
}

/// <summary>
/// 载入界面：切关时淡入淡出
/// </summary>
public class LoadingCanvas : MonoBehaviour
{
    private static LoadingCanvas _instance;
    public float Alpha;

    public static LoadingCanvas Instance
    {
        get
        {
            // Created on first access and kept across scene loads, so every caller shares the same
            // overlay.
            if (_instance == null)
            {
                _instance = new GameObject("LoadingCanvas").AddComponent<LoadingCanvas>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public void OpenLoading()
    {
        gameObject.SetActive(true);
        Alpha = 0;
    }

    public void SetLoadingAlpha(float alpha)
    {
        // Values outside 0..1 are clamped.
        Alpha = Mathf.Clamp01(alpha);
    }

    public void HideLoading()
    {
        Alpha = 0;
        gameObject.SetActive(false);
    }

    public void OnClose()
    {
        HideLoading();
    }
}

/// <summary>
/// 主角的操作按钮区域（摇杆），任务开始时打开
/// </summary>
public class PlayerButtonEventReg : MonoBehaviour
{
    public static PlayerButtonEventReg instance;

    private void Awake()
    {
        // The most recently awakened instance replaces any earlier one.
        instance = this;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}

/// <summary>
/// 选关界面：选中的关卡
/// </summary>
public class WndSelectLevel : BaseWndSingleton<WndSelectLevel, WndSelectLevelMono>
{
    public int CurrentLevel;
}

public class WndSelectLevelMono : BaseMono
{
}
