/*
 * Combines one saved equipment entry with its config row. Stats scale linearly with level,
 * CheckUpgradable sets the upgrade flag from the gold balance, and CompareTo orders items for
 * inventory sorting.
 */
using System.Collections.Generic;

/// <summary>
/// 玩家拥有的一件装备：存档里的实例（Id、等级）加上配置表的行；属性随等级成倍增长
/// </summary>
public class EquipInfo
{
    public string Id { get; private set; }
    public int Lvl { get; private set; }
    public EquipData Data { get; private set; }
    /// <summary>
    /// Stays false until CheckUpgradable runs, because the constructor does not set it.
    /// </summary>
    public bool CanUpgrade { get; private set; }

    public EquipInfo(JsonValue json, EquipData data)
    {
        Id = json.Get("Id").GetString();
        Lvl = json.Get("EquipLvl").GetInt();
        Data = data;
    }

    /// <summary>
    /// Stats scale linearly: base Attack 12 at level 3 gives 36.
    /// </summary>
    public int Attack { get { return Data.Attack * Lvl; } }
    public int Hp { get { return Data.Hp * Lvl; } }
    public int Speed { get { return Data.Speed * Lvl; } }
    public int Gold { get { return Data.Gold * Lvl; } }
    public int Defense { get { return Data.Defense * Lvl; } }

    public int[] Effects
    {
        // Parsed from the config string on every access.
        get { return Data.Effects.ToInts(); }
    }

    public List<EquipEffectData> GetEffectData()
    {
        var list = new List<EquipEffectData>();
        foreach (int id in Effects)
        {
            EquipEffectData effect = RefEquipEffectList.Instance.Get(id);
            if (effect != null)
            {
                list.Add(effect);
            }
        }
        return list;
    }

    /// <summary>
    /// 金币够升下一级时可升级
    /// </summary>
    public void CheckUpgradable()
    {
        // Cost grows with level: UpgradeCost 100 at level 3 needs 300 gold, and a cost of 0 or
        // less means the item is never upgradable.
        CanUpgrade = Data.UpgradeCost > 0 && GameDataManager.PlayerCurrencyGD >= Data.UpgradeCost * Lvl;
    }

    /// <summary>
    /// 同一配置的装备才能合成
    /// </summary>
    public bool CanCombine(EquipInfo other)
    {
        return other != null && other.Data.Id == Data.Id;
    }

    /// <summary>
    /// 排序：1 按部位（部位、品质高在前），2 按品质（品质高在前、部位）；再按配置 id、等级高在前
    /// </summary>
    public int CompareTo(EquipInfo other, int sortType)
    {
        int byType = Data.EquipType.CompareTo(other.Data.EquipType);
        // The operands are swapped so higher quality sorts first, while equipment type sorts
        // ascending.
        int byQuality = other.Data.Quality.CompareTo(Data.Quality);
        int result = sortType == 1 ? (byType != 0 ? byType : byQuality) : (byQuality != 0 ? byQuality : byType);
        if (result == 0)
        {
            result = Data.Id.CompareTo(other.Data.Id);
        }
        // The final tie-break puts higher levels first among items with the same config.
        return result != 0 ? result : other.Lvl.CompareTo(Lvl);
    }
}
