using UnityEngine;

/// <summary>
/// 游戏启动：加载配置表，登录，刷新登录数据
/// </summary>
public class LaunchManager : MonoBehaviour
{
    public static LaunchManager instance;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<MgrNewMain>();
    }

    private void Start()
    {
        MgrGameDataLogin.Instance = new MgrGameDataLogin();
        MgrGameDataLogin.Instance.Init(() =>
        {
            MgrGameDataLogin.Instance.Login(() =>
            {
                MgrGameDataLogin.Instance.OnRefreshLogin();
                Debug.Log("Login done: player " + GameDataManager.PlayerID + ", gold " + GameDataManager.PlayerCurrencyGD + ", level " + GameDataManager.CurrentLevel);
            });
        });
    }
}
