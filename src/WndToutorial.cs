/// <summary>
/// 新手引导的状态：IsOpenGuide 为真时引导开启，HandGuideLevel 是当前步骤（1 开宝箱，2 穿装备）
/// </summary>
public static class WndToutorial
{
    private const int ChestStep = 1;
    private const int EquipStep = 2;

    /// <summary>
    /// 正在开宝箱这一步：宝箱给固定的装备
    /// </summary>
    public static bool ChestIsUnLock
    {
        get { return GameDataManager.IsOpenGuide && GameDataManager.HandGuideLevel == ChestStep; }
    }

    /// <summary>
    /// 战斗和开宝箱已过，正在穿装备这一步
    /// </summary>
    public static bool CombatGuideOver
    {
        get { return GameDataManager.IsOpenGuide && GameDataManager.HandGuideLevel == EquipStep; }
    }

    /// <summary>
    /// 开宝箱这一步做完后进到下一步
    /// </summary>
    public static void CheckStep()
    {
        if (ChestIsUnLock)
        {
            GameDataManager.HandGuideLevel = EquipStep;
        }
    }
}
