/*
 * Scene references for the information popup's close button and texts.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class WndCommonInfoMono : BaseMono
{
    public GameObject btnClose;

    public TextMeshProUGUI txtTitle;
    public TextMeshProUGUI txtContent;
}
