/*
 * Holds equipment rows and finds one by id, with the display name read from the language table.
 */
using System;

[Serializable]
public class EquipData
{
    public int Id;
    public string IconName;
    /// <summary>
    /// 名字的文本 id
    /// </summary>
    public int Name;
    public int Quality;
    /// <summary>
    /// The localised text comes from Name_Local.
    /// </summary>
    public EquipType EquipType;
    public string ModeName;
    public int Attack;
    public int Hp;
    public int Speed;
    public int Gold;
    public int Defense;
    /// <summary>
    /// 装备之魂 id，以 '|' 分隔
    /// </summary>
    public string Effects;
    /// <summary>
    /// 升级费用（金币），乘以当前等级
    /// </summary>
    public int UpgradeCost;

    public string Name_Local
    {
        get { return RefLanguageList.Instance.GetNewLanguage(Name); }
    }
}

public class RefEquipList : BaseRefDataSingleton<RefEquipList, EquipData>
{
    protected override string AssetPath
    {
        get { return "Equip"; }
    }

    /// <summary>
    /// Linear scan returning the first row with that id, or null when none matches.
    /// </summary>
    public EquipData Get(int Id)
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
