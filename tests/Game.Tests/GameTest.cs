using System;
using System.IO;
using com.unity3d.player;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine and an empty data folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath;
    private readonly RuntimePlatform _platform = Application.platform;

    protected GameTest()
    {
        Host.Reset();
        // the game's timers are static, as in Unity's domain: one left by the last test must not fire in this one
        ((System.Collections.IList)typeof(Timer).GetField("_timers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        DataPath = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = DataPath;
        UnityEngine.Random.InitState(1);
    }

    /// <summary>
    /// Loads the start as the example does and runs frames until the login has finished.
    /// </summary>
    protected void Boot()
    {
        new GameObject("LaunchManager").AddComponent<LaunchManager>();
        Host.Run(2);
    }

    /// <summary>
    /// A fight as the game mode sets it up: tables and skill configs loaded, the mode manager (room,
    /// trigger manager, fight UI, camera) with a mode in its fighting state, and the hero made as the
    /// mode makes it.
    /// </summary>
    protected PlayerCtrl Fight()
    {
        MgrRefData.Instance = new MgrRefData();
        MgrRefData.Instance.Init();
        MgrRefData.Instance.StartLoad2(null);
        SkillTrigger.ParseSkillTxt.Instance.Init();
        GameModeManager manager = new GameObject("GameModeManager").AddComponent<GameModeManager>();
        manager.GameMode = new GameModeSolo();
        manager.GameMode.SetModeState(GameModeBase.ModeState.MissionStart);
        PlayerCtrl hero = RoomDataManager.instance.CreateCtrl("MainPlayer");
        hero.Init(new PlayerPrivateData { PlayerID = GameDataManager.PlayerID, TeamID = 1, Attack = 10, MoveSpeed = 5, playerMaxHealth = PlayerPrivateData.BaseHealth, ModelRadius = 0.5f, BaseRadius = 1.5f }, null);
        hero.InitPlayerAI();
        return hero;
    }

    protected PlayerCtrl Monster(int id, Vector3 pos)
    {
        return RoomDataManager.instance.CreateMonster(RefMonsterList.Instance.Get(id), pos, Vector3.zero);
    }

    public void Dispose()
    {
        Host.Reset();
        Application.platform = _platform;
        UnityPlayerActivity.AdsFill = true;
        UnityPlayerActivity.PlayError = false;
        if (Directory.Exists(DataPath))
        {
            Directory.Delete(DataPath, true);
        }
    }
}
