/*
 * Holds the reward table. Init loads it through the base class and then fills in a missing Icon
 * from the reward type. Get returns the first row with an ID, or null.
 */
using System;
using UnityEngine;

[Serializable]
public class RewardData
{
    public int ID;
    public int RewardType;
    public string RewardParam;
    public int Name;
    public string Icon;
    public string Remark;
}

/// <summary>
/// 奖励数据管理
/// </summary>
public class RefRewardList : BaseRefDataSingleton<RefRewardList, RewardData>
{
    protected override string AssetPath
    {
        get { return "Reward"; }
    }

    public RewardData Get(int ID)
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
    /// An icon is filled in only for rows with no icon. Equip uses RewardParam as an equipment id.
    /// Chest and Item use the first '_' number of RewardParam, so "5_2" looks up 5. The two key
    /// types get fixed icon names, and Gold, Diamond and other types stay empty. Equipment ids with
    /// no row get an empty icon.
    /// </summary>
    public override void Init()
    {
        base.Init();
        int count = refList.Count;
        for (int i = 0; i < count; i++)
        {
            RewardData d = refList[i];
            if (string.IsNullOrEmpty(d.Icon))
            {
                RewardType type = (RewardType)d.RewardType;
                switch (type)
                {
                    case RewardType.Equip:
                        EquipData ed = RefEquipList.Instance.Get(ValueParseTool.ToInt(d.RewardParam));
                        d.Icon = ed != null ? ed.IconName : "";
                        break;
                    case RewardType.Gold:
                        break;
                    case RewardType.Diamond:
                        break;
                    case RewardType.Key_1:
                        d.Icon = "Icon_Key_1";
                        break;
                    case RewardType.Key_2:
                        d.Icon = "Icon_Key_2";
                        break;
                    case RewardType.Chest:
                        int[] chestIds = ValueParseTool.ToInts(d.RewardParam, '_');
                        EquipData chestEquip = RefEquipList.Instance.Get(chestIds[0]);
                        d.Icon = chestEquip != null ? chestEquip.IconName : "";
                        break;
                    case RewardType.Item:
                        int[] itemIds = ValueParseTool.ToInts(d.RewardParam, '_');
                        EquipData itemEquip = RefEquipList.Instance.Get(itemIds[0]);
                        d.Icon = itemEquip != null ? itemEquip.IconName : "";
                        break;
                    default:
                        break;
                }
            }

        }
    }
}
