/*
 * Loads every configuration table before the game continues. Init fills a list of delegates, each
 * of which reads one table's Instance; StartLoad2 invokes them in list order and then runs the
 * callback. Init must come first, otherwise StartLoad2 touches no tables and calls back at once.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 配置表加载：Init 列出所有表，StartLoad2 依次取各表的 Instance（第一次取时加载）后回调
/// </summary>
public class MgrRefData
{
    public static MgrRefData Instance;

    /// <summary>
    /// Delegates defer each Instance access until StartLoad2, so building the list loads nothing.
    /// </summary>
    private List<Func<object>> _tables = new List<Func<object>>();

    public void Init()
    {
        // Clearing first means a repeated Init never duplicates entries.
        _tables.Clear();
        _tables.Add(() => RefLanguageList.Instance);
        _tables.Add(() => RefLevelList.Instance);
        _tables.Add(() => RefLevelUpList.Instance);
        _tables.Add(() => RefMissionConfigList.Instance);
        _tables.Add(() => RefModelList.Instance);
        _tables.Add(() => RefPowerList.Instance);
        _tables.Add(() => RefEquipList.Instance);
        _tables.Add(() => RefRewardList.Instance);
        _tables.Add(() => RefLotteryList.Instance);
        _tables.Add(() => RefSeasonPassList.Instance);
        _tables.Add(() => RefTalentEffectList.Instance);
        _tables.Add(() => RefTaskList.Instance);
        _tables.Add(() => RefSpecialRuneDataList.Instance);
        _tables.Add(() => RefMonsterList.Instance);
        _tables.Add(() => RefPassiveDataList.Instance);
        _tables.Add(() => RefAIList.Instance);
        _tables.Add(() => RefGameEventList.Instance);
        _tables.Add(() => RefEndlessConfigList.Instance);
    }

    public void StartLoad2(Action _ac)
    {
        for (int i = 0; i < _tables.Count; i++)
        {
            // The returned table is discarded; only the access matters.
            _tables[i]();
        }
        DebugGame.Log("Tables loaded: " + _tables.Count);
        // A null callback is allowed.
        if (_ac != null)
        {
            _ac();
        }
    }
}
