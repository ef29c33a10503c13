/*
 * Runs a seven-day login reward track. PlayerLoginNum counts claims, and SystemLoginDate holds the
 * time value of the last claim. Together they decide whether a claim is open and which slot is
 * current. OnOpen collects the grid items once, and RefreshData toggles the claim and close
 * buttons and each slot's markers.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WndDailyBonus : BaseWndSingleton<WndDailyBonus, WndDailyBonusMono>
{
    private readonly bool OnlyOnce = true;

    private WndItemDailyBonus[] wndItems;

    public bool CanRecv
    {
        get
        {
            // With OnlyOnce set, no claim is open after seven have been made. Otherwise a claim is
            // open when the current time value exceeds the stored claim date.
            if (OnlyOnce && GameDataManager.PlayerLoginNum > 6)
            {
                return false;
            }
            else
                return CommonFunction.GetIntTime(System.DateTime.Now) > GameDataManager.SystemLoginDate;
        }
    }

    public override void OnInit(WndDailyBonusMono _mono)
    {
        base.OnInit(_mono);
        wndItems = null;
        
        CommonFunction.SetButtonClick(mono.btnRecv, RecvOnClick);
        CommonFunction.SetButtonClick(mono.btnClose, delegate
        {
            OnClose();
        });

    }

    private void RecvOnClick(UnityEngine.Object obj)
    {
        // The slot is the claim count modulo seven, so the grid needs at least seven items.
        // Stamping the date after the increment keeps claims closed until the time value passes
        // it.
        int index = GameDataManager.PlayerLoginNum % 7;
        CommonFunction.AddNewReward(wndItems[index].Data);

        GameDataManager.PlayerLoginNum++;
        GameDataManager.SystemLoginDate = CommonFunction.GetIntTime(System.DateTime.Now);
        
        WndNewMain.Instance.SetDailyBonusState();
        RefreshData();
    }

    public override void OnOpen()
    {
        base.OnOpen();

        CommonFunction.SetText(mono.txtTitle, 1017);
        CommonFunction.SetText(mono.txtClose, 2023);
        CommonFunction.SetText(mono.txtRecv, 1014);

        if(wndItems == null)
        {
            wndItems = mono.goGrid.GetComponentsInChildren<WndItemDailyBonus>();
        }
        for (int i = 0; i < wndItems.Length; i++)
        {
            wndItems[i].SetData(i, !OnlyOnce);
        }

        RefreshData();
    }

    /// <summary>
    /// 刷新当前数据
    /// </summary>
    void RefreshData()
    {
        bool bonus = CanRecv;//当天是否有奖励 true:有 false:没有

        CommonFunction.SetObjActive(mono.btnRecv, bonus);
        CommonFunction.SetObjActive(mono.btnClose, !bonus);

        int inx = GameDataManager.PlayerLoginNum % 7;
        for (int i = 0; i < wndItems.Length; i++)
        {
            // After the seventh claim the count is 7, the slot wraps to 0 and nothing is
            // claimable, so every slot shows as claimed. Otherwise the slots before the current
            // one show as claimed; for example, at count 3 that is slots 0 to 2.
            if (!bonus && inx == 0 && GameDataManager.PlayerLoginNum > 6)
            {
                wndItems[i].goRecv.SetActive(false);
                wndItems[i].goRecved.SetActive(true);
            }
            else
            {
                wndItems[i].goRecv.SetActive((i == inx) && bonus);
                wndItems[i].goRecved.SetActive(i < inx);
            }
        }
    }
}
