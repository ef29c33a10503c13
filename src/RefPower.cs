/*
 * Holds the power table: the size, range, damage, thrust, speed and wealth for each Id. Each stat
 * has a matching gold cost field. Get scans the rows and returns the first one with the Id, or
 * null.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerData
{
    public int Id;
    /// <summary>
    /// 缩放比
    /// </summary>
    public float Size;
    /// <summary>
    /// 攻击范围
    /// </summary>
    public float Range;
    /// <summary>
    /// 有效攻击力
    /// </summary>
    public float Damage;
    /// <summary>
    /// 击飞力
    /// </summary>
    public float Thrust;
    /// <summary>
    /// 攻速
    /// </summary>
    public float Speed;
    /// <summary>
    /// 爆金币倍数
    /// </summary>
    public float Wealth;

    #region 升级一次最大需要的金币
    public int SizeGold;

    public int RangeGold;

    public int DamageGold;

    public int ThrustGold;

    public int SpeedGold;

    public int WealthGold;
    #endregion
}

/// <summary>
/// 角色强弱表
/// </summary>
public class RefPowerList : BaseRefDataSingleton<RefPowerList, PowerData>
{
    protected override string AssetPath
    {
        get {  return "Power"; }
    }

    /// <summary>
    /// Because the scan is linear, a duplicated Id returns its first row.
    /// </summary>
    public PowerData Get(int Id)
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
