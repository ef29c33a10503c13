using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 装备详情：名字、等级、攻击和生命；“装备”放进同类的空部位，没有空位则开始换装
/// </summary>
public class WndNewEquipInfo : BaseWndSingleton<WndNewEquipInfo, WndNewEquipInfoMono>
{
    private EquipInfo _info;

    public override void OnInit(WndNewEquipInfoMono _mono)
    {
        base.OnInit(_mono);
        CommonFunction.SetButtonClick(mono.btnClose, OnClose);
        CommonFunction.SetButtonClick(mono.btnEquip, EquipOnClick);
    }

    public void SetData(EquipInfo info)
    {
        _info = info;
        CommonFunction.SetText(mono.txtName, info.Data.Name_Local);
        CommonFunction.SetText(mono.txtLvl, "Lv." + info.Lvl);
        CommonFunction.SetText(mono.txtAttr, RefLanguageList.Instance.GetNewLanguage(1301, info.Attack) + "  " + RefLanguageList.Instance.GetNewLanguage(1302, info.Hp));
        OnOpen();
    }

    private void EquipOnClick()
    {
        OnClose();
        string part = WndNewEquip.Instance.TryGetEmptyPart(_info.Data.EquipType.ToString(), true);
        if (string.IsNullOrEmpty(part))
        {
            WndNewEquip.Instance.StartExchange(_info);
            return;
        }
        JsonValue equips = JsonUtilityPlus.ToObject(GameDataManager.PlayerEquips);
        equips.Add(part, _info.Id);
        GameDataManager.PlayerEquips = JsonUtilityPlus.ToString(equips);
        WndNewEquip.Instance.RefreshEquipGrid();
    }
}

public class WndNewEquipInfoMono : BaseMono
{
    public TextMeshProUGUI txtName;
    public TextMeshProUGUI txtLvl;
    public TextMeshProUGUI txtAttr;
    public Button btnEquip;
    public Button btnClose;
}
