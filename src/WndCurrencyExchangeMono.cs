/*
 * Scene references for the exchange window's buttons, texts and cost label.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WndCurrencyExchangeMono : BaseMono
{
    public GameObject btnClose;

    public TextMeshProUGUI txtTitle;
    public TextMeshProUGUI txtDesc;

    public GameObject btnExchange;

    public TextMeshProUGUI txtCost;
}
