using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 装备界面上的一个部位格子：显示该部位穿着的装备；换装时点它把选中的装备换上
/// </summary>
public class WndNewEquipItem : BaseWndItem<WndNewEquipItemMono>
{
    public EquipType Type { get; private set; }

    public EquipInfo Info { get; private set; }

    public bool IsEmpty
    {
        get { return Info == null; }
    }

    public WndNewEquipItem(WndNewEquipItemMono _mono, EquipType type) : base(_mono)
    {
        Type = type;
        CommonFunction.SetButtonClick(mono.gameObject, go =>
        {
            if (Info != null && mono.objEquipFull.activeSelf)
            {
                WndNewEquip.Instance.ExchangeEquip(Info);
            }
        });
    }

    /// <summary>
    /// 按部位键从存档里取穿着的装备
    /// </summary>
    public void SetData(string key, JsonValue equips, JsonValue equipData)
    {
        Info = null;
        JsonValue id = equips.Get(key);
        JsonValue json = id.IsNull() ? id : equipData.Get(id.GetString());
        if (!json.IsNull())
        {
            EquipData data = RefEquipList.Instance.Get(json.Get("EquipId").GetString().ToInt());
            Info = data != null ? new EquipInfo(json, data) : null;
        }
        if (Info != null)
        {
            Info.CheckUpgradable();
            CommonFunction.SetIcon(mono.imgIcon, Info.Data.IconName);
            CommonFunction.SetText(mono.txtLvl, "Lv." + Info.Lvl);
        }
        else
        {
            CommonFunction.SetEnable(mono.imgIcon, false);
            CommonFunction.SetText(mono.txtLvl, string.Empty);
        }
        CommonFunction.SetObjActive(mono.objEquipFull, false);
    }
}
