/// <summary>
/// 管理器单例：第一次取 Instance 时创建
/// </summary>
public class BaseMgrSingleton<T> where T : class, new()
{
    /// <summary>
    /// The first read of Instance creates it, and it is then kept and never replaced.
    /// </summary>
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
