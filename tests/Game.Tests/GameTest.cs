using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine and an empty data folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath;

    protected GameTest()
    {
        Host.Reset();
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

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(DataPath))
        {
            Directory.Delete(DataPath, true);
        }
    }
}
