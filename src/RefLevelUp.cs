/*
 * Holds the level-up table: the experience needed and the diamond reward for each Id. Get returns
 * the first row with that Id, or null.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelUpData
{
    public int Id;
    public int LvlUpExp;
    public int RewardDiamond;
}

/// <summary>
/// 升级表
/// </summary>
public class RefLevelUpList : BaseRefDataSingleton<RefLevelUpList, LevelUpData>
{
    protected override string AssetPath
    {
        get {  return "LevelUp"; }
    }

    public LevelUpData Get(int Id)
    {
        int count = refList.Count;
        for (int i = 0; i < count; i++)
        {
            if (refList[i].Id == Id)
            {
                return refList[i];
            }
        }
        return null;
    }
}
