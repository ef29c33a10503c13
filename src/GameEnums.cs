public enum EquipType
{
    Weapon = 1,
    SubWeapon = 2,
}

public enum RewardType
{
    Gold = 1,
    Diamond = 2,
    Key_1 = 3,
    Key_2 = 4,
    Equip = 5,
    Chest = 6,
    Item = 7,
}

/// <summary>
/// 游戏模式
/// </summary>
public enum RoomType
{
    BlateSolo = 1,
    BlateEndless = 2,
}

/// <summary>
/// 装备品质
/// </summary>
public enum EquipQuality
{
    WHITE = 1,
    GREEN = 2,
    BLUE = 3,
    PURPLE = 4,
    ORANGE = 5,
}

/// <summary>
/// 广告类型（传给广告 SDK 的整数）
/// </summary>
public enum ADType
{
    None = 0,
    Reward = 1,
}

/// <summary>
/// 上报的事件
/// </summary>
public enum ReportType
{
    Ads_Play,
    Ads_Finish,
    Data_LevelCompleted,
    Init_TutorialFinish,
}

/// <summary>
/// 渠道
/// </summary>
public enum ChannelName
{
    None = 0,
}
