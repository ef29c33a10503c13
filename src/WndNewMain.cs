using UnityEngine;

/// <summary>
/// 主界面：每日奖励的红点和界面上的角色模型
/// </summary>
public class WndNewMain : BaseWndSingleton<WndNewMain, WndNewMainMono>
{
    public void SetDailyBonusState()
    {
        CommonFunction.SetObjActive(mono.goDailyBonusDot, WndDailyBonus.Instance.CanRecv);
    }

    public void ShowUIModel(bool show)
    {
        CommonFunction.SetObjActive(mono.goModel, show);
    }
}

public class WndNewMainMono : BaseMono
{
    public GameObject goDailyBonusDot;
    public GameObject goModel;
}
