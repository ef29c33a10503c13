/*
 * Confirms converting diamonds into gold. Show stores the diamond cost and a follow-up callback,
 * colours the cost red when the balance is short, and opens the window. The exchange button then
 * reads both stored fields.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WndCurrencyExchange : BaseWndSingleton<WndCurrencyExchange, WndCurrencyExchangeMono>
{
    private int cost;
    private Action callback;

    public override void OnInit(WndCurrencyExchangeMono _mono)
    {
        base.OnInit(_mono);
        CommonFunction.SetButtonClick(mono.btnClose, delegate
        {
            OnClose();
        });
        CommonFunction.SetButtonClick(mono.btnExchange, ExchangeOnClick);

    }

    public override void OnOpen()
    {
        base.OnOpen();
        CommonFunction.SetText(mono.txtTitle, 2166);
        CommonFunction.SetText(mono.txtDesc, 2167);
    }

    public void Show(int diamond, Action cb)
    {
        cost = diamond;
        callback = cb;

        mono.txtCost.text = cost.ToString();
        mono.txtCost.color = GameDataManager.PlayerCurrencyCT >= cost ? Color.white : CommonFunction.colorRed;

        OnOpen();
    }

    /// <summary>
    /// Checks the balance before charging and shows a hint if it is short. On success, gold rises
    /// by Diamond2Gold times the cost, truncated by the int cast. The window then closes and the
    /// stored callback runs if one was given.
    /// </summary>
    private void ExchangeOnClick(object obj)
    {
        if (GameDataManager.PlayerCurrencyCT >= cost)
        {
            CommonFunction.ProcessingPlayerCT(cost, false, () =>
            {
                GameDataManager.PlayerCurrencyGD += (int)(CommonFunction.Diamond2Gold * cost);
                OnClose();

                if(callback != null)
                {
                    callback();
                }
            });
        }
        else
            WndNewHint.Instance.Show(1010);
    }
}
