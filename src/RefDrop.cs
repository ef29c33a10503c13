/*
 * Holds chest drop rows and draws one at random. Both draws filter by chest type and an inclusive
 * level range, the quality draw also by quality, and Pick chooses by integer Weight through
 * RandomTool.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 宝箱掉落：宝箱类型 ChestType，玩家等级在 MinLevel..MaxLevel 之间时按 Weight 抽取 RewardId
/// </summary>
[Serializable]
public class DropData
{
    public int Id;
    public int ChestType;
    public int MinLevel;
    public int MaxLevel;
    public int Quality;
    public int Weight;
    public int RewardId;
}

public class RefDropList : BaseRefDataSingleton<RefDropList, DropData>
{
    protected override string AssetPath
    {
        get { return "Drop"; }
    }

    public DropData Random(int type, int level)
    {
        // Level bounds are inclusive: MinLevel 1 and MaxLevel 5 match levels 1 through 5.
        return Pick(refList.FindAll(d => d.ChestType == type && d.MinLevel <= level && level <= d.MaxLevel));
    }

    /// <summary>
    /// 只在该品质的掉落里抽取
    /// </summary>
    public DropData RandomByQuality(int type, int level, EquipQuality quality)
    {
        return Pick(refList.FindAll(d => d.ChestType == type && d.MinLevel <= level && level <= d.MaxLevel && d.Quality == (int)quality));
    }

    private DropData Pick(List<DropData> drops)
    {
        if (drops.Count == 0)
        {
            // No matching row gives null.
            return null;
        }
        // Precision 1 suits integer weights; a row with weight 0 is never drawn unless all are 0.
        return drops[RandomTool.ReturnResultIndex(drops.ConvertAll(d => (float)d.Weight).ToArray(), 1)];
    }
}
