/*
 * Holds the scene references for the chest reward window: the effect parent, the single and
 * ten-item reward views, the button row with its cost, original price and key displays, and the
 * confirm button.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WndChestRewardMono : BaseMono {
    public Transform transFx;

    public TextMeshProUGUI TxtTitle;

    [Space]
    public GameObject goReward;

    public GameObject goRewardItem;

    public WndItemRewardMono wndItem;

    public GameObject goRewardItems;

    /// <summary>
    /// Needs at least ten entries for a ten open.
    /// </summary>
    public WndItemRewardMono[] wndItems;

    [Space]
    public GameObject goButton;
    public Button btnOpen;
    public TextMeshProUGUI txtOpen;
    public GameObject goCost;
    public TextMeshProUGUI txtCost;
    public GameObject goOriginal;
    public TextMeshProUGUI txtOriginal;
    public GameObject goKey;
    public Image imageKey;
    public TextMeshProUGUI txtKey;

    public Button btnReturn;              // 确认
    public TextMeshProUGUI txtReturn;      // 确认Title
}
