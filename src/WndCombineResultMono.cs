/*
 * Scene references for the combine result window: the three consumed item views, the result item,
 * the old and new item views, the stat label and values, and the closing mask.
 */
using UnityEngine;

public class WndCombineResultMono : BaseMono {
    public WndItemRewardMono itemUsed1;
    public WndItemRewardMono itemUsed2;
    public WndItemRewardMono itemUsed3;
    public TMPro.TextMeshProUGUI txtResult;
    public WndItemRewardMono itemResult;
    public WndItemRewardMono itemOld;
    public WndItemRewardMono itemNew;
    public GameObject goAttr;
    public TMPro.TextMeshProUGUI txtAttr;
    public TMPro.TextMeshProUGUI txtValueOld;
    public TMPro.TextMeshProUGUI txtValueNew;
    public TMPro.TextMeshProUGUI txtDetail;
    public GameObject goMask;
    public TMPro.TextMeshProUGUI txtClose;
}
