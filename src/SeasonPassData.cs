/*
 * One row of the season pass table held by RefSeasonPassList.
 */
using UnityEngine;
using System;

[System.Serializable] // 序列化
public class SeasonPassData
{
    public int ID;
    public int Points;
    public int FreeReward;
    public int Reward;
    public string Tip;
}
