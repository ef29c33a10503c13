/*
 * A plain information popup with a title, content text and a close button.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class WndCommonInfo : BaseWndSingleton<WndCommonInfo, WndCommonInfoMono>
{
    public override void OnInit(WndCommonInfoMono _mono)
    {
        base.OnInit(_mono);
        CommonFunction.SetButtonClick(mono.btnClose, delegate
        {
            OnClose();
        });
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
    public override void OnOpen()
    {
        base.OnOpen();
    }

    /// <summary>
    /// Writes the title and content texts before the window opens.
    /// </summary>
    public void OnOpen(int title, int content)
    {
        CommonFunction.SetText(mono.txtTitle, 2163);
        CommonFunction.SetText(mono.txtContent, 2164);

        base.OnOpen();
    }
}
