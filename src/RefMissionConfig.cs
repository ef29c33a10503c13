/*
 * Holds the mission configuration table: the type, parameters, monster ids, range and spawn times
 * for each Id. Get returns the first row with that Id, or null.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionConfigData
{
    public int Id;
    public int MissonType;
    public string MissionParam;
    public string MonsterIds;
    public int MaxRange;
    public string SpawnTime;

}

public class RefMissionConfigList : BaseRefDataSingleton<RefMissionConfigList, MissionConfigData>
{
    protected override string AssetPath
    {
        get { return "MissionConfig"; }
    }

    /// <summary>
    /// A linear scan, so it returns the first row whose Id matches.
    /// </summary>
    public MissionConfigData Get(int Id)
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
