/*
 * Holds weighted lottery rows grouped by LotteryId. Random parses a row's LotteryPool into reward
 * ids and weights, picks one by weight, and returns that reward's RewardData from RefRewardList.
 * GetByLotteryId collects all rows of one group.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class LotteryData
{
    /// <summary>
    /// 分组Id
    /// </summary>
    public int ID;
    /// <summary>
    /// 奖励Id组
    /// </summary>
    public int LotteryId;
    /// <summary>
    /// 奖励id、权值、类型Id;id;权值|id;权值
    /// </summary>
    public string LotteryPool;
    /// <summary>
    /// 获得3个奖励的几率
    /// </summary>
    public float Chance;
}

public class RefLotteryList : BaseRefDataSingleton<RefLotteryList, LotteryData>
{
    protected override string AssetPath
    {
        get { return "Lottery"; }
    }

    public LotteryData Get(int ID)
    {
        int count = refList.Count;
        for (int i = 0; i < count; i++)
        {
            if (refList[i].ID == ID)
            {
                return refList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Lotteryd id、权值、类型Id;id;权值|id;权值
    /// </summary>
    /// <param name="lottery"></param>
    /// <returns></returns>
    public RewardData Random(LotteryData lottery)
    {
        string[] nodes = ValueParseTool.ToStrs(lottery.LotteryPool, '|');
        int count = nodes.Length;
        List<float> weights = new List<float>();
        for (int i = 0; i < count; i++)
        {
            int[] value = ValueParseTool.ToInts(nodes[i], ';');
            weights.Add(value[1]);
        }
        int index = RandomTool.ReturnResultIndex(weights.ToArray(), 100);
        int id = ValueParseTool.ToInts(nodes[index], ';')[0];
        return RefRewardList.Instance.Get(id);
    }
    /// <summary>
    /// 获取同组的奖励
    /// </summary>
    /// <param name="lotteryId"></param>
    /// <returns></returns>
    public List<LotteryData> GetByLotteryId(int lotteryId)
    {
        List<LotteryData> tempList = new List<LotteryData>();
        int c = refList.Count;
        for (int i = 0; i < c; i++)
        {
            if (refList[i].LotteryId == lotteryId)
            {
                tempList.Add(refList[i]);
            }
        }
        return tempList;
    }
}
