using TMPro;
using UnityEngine;

/// <summary>
/// 提示条：显示一条文本，过一会儿自动关闭
/// </summary>
public class WndNewHint : BaseWndSingleton<WndNewHint, WneNewHintMono>
{
    public void Show(int languageId)
    {
        CommonFunction.SetText(mono.txtHint, languageId);
        OnOpen();
        mono.CancelInvoke();
        mono.Invoke("Hide", 2f);
    }
}

public class WneNewHintMono : BaseMono
{
    public TextMeshProUGUI txtHint;

    private void Hide()
    {
        WndNewHint.Instance.OnClose();
    }
}
