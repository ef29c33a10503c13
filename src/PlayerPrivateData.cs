/// <summary>
/// 玩家自身的属性
/// </summary>
public class PlayerPrivateData
{
    /// <summary>
    /// 人物基础生命
    /// </summary>
    public const int BaseHealth = 100;

    public int Attack;
}
