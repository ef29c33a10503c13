/// <summary>
/// 角色所在的层：角色都在这三层，敌我由队伍区分
/// </summary>
public enum LayerEnum
{
    MonsterLayer = 12,
    EnemyLayer = 19,
    BossLayer = 20,
    InvincibleLayer = 21,
}

/// <summary>
/// 碰撞检测用的层（与 LayerEnum 同值）
/// </summary>
public enum GameLayer
{
    SelfTrigger = 12,
    MapObstacle = 15,
    Wall = 16,
    Enemy_Trigger = 19,
    TotemEnemy_Trigger = 20,
}

/// <summary>
/// 阵营的层（与 LayerEnum 同值）
/// </summary>
public enum CampEnum
{
    Monster = 12,
    Biology = 19,
    Boss = 20,
}

/// <summary>
/// 物理层（与 LayerEnum 同值）
/// </summary>
public enum Physical_Layer
{
    STAND = 19,
    LIVING = 20,
}

public static class CloudConst
{
    public enum LayerMask
    {
        PlayerBody = (1 << 12) | (1 << 19) | (1 << 20),
    }
}

/// <summary>
/// 角色状态计数的下标（playerStateNum）
/// </summary>
public enum PlayerStateEnum
{
    Sheep = 10,
    SheepFrom = 11,
    SheepTo = 12,
}

public enum PlayerStateType
{
    invisible = 15,
    performingsprint = 16,
}

/// <summary>
/// 动画事件名
/// </summary>
public static class AnimaKey
{
    public const string StartAttack = "StartAttack";
    public const string EndAttack = "EndAttack";
}

/// <summary>
/// 房间事件（在 RoomDataManager.Notify 上）
/// </summary>
public static class RoomProtocal
{
    public const ushort UpdatePlayer_Died = 301;
    public const ushort UpdateMonster_Died = 302;
}

/// <summary>
/// 战斗开始、结束（在角色的 Notify 上）
/// </summary>
public enum Notifier : ushort
{
    BattleStart = 311,
    BattleEnd = 312,
}
