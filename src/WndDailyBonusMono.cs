/*
 * Scene references for the daily bonus window: the title, the close and claim buttons with their
 * labels, and the grid of day items.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WndDailyBonusMono : BaseMono
{
    public TextMeshProUGUI txtTitle;

    public GameObject btnClose;
    public TextMeshProUGUI txtClose;

    public GameObject goGrid;

    public GameObject btnRecv;
    public TextMeshProUGUI txtRecv;
}
