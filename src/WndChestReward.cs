/*
 * Shows the result of opening a chest, either one reward or ten at once, and offers a repeat open
 * paid with diamonds or with a chest key. OpenChest and OpenChestByKey store the open in shared
 * fields (type, count, original price and cost), roll a drop through GetDrop and pass it to
 * ShowReward. ShowReward fills the single reward item, plays the chest effect and starts the
 * reveal tween. OpenChest_Ten fills the ten-item grid instead. openCost must be set before GetDrop
 * runs, because it decides which first-open guarantee applies, and the open button reruns the
 * matching path from the stored fields.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;



public class WndChestReward : BaseWndSingleton<WndChestReward, WndChestRewardMono>
{

    /// <summary>
    /// Reused buffer for the ten drops of OpenChest_Ten; it is cleared before each batch.
    /// </summary>
    private List<DropData> drops = new List<DropData>();

    /// <summary>
    /// Chest type of the last open, read again when the open button repeats it.
    /// </summary>
    private int openType;
    /// <summary>
    /// Number of paid opens in the current run. It starts at the caller's count and rises by one on
    /// each repeat, which lowers the repeat cost up to a cap.
    /// </summary>
    private int openCount;
    /// <summary>
    /// Undiscounted diamond price, shown struck through.
    /// </summary>
    private int openOriginal;
    /// <summary>
    /// Cost of the next paid repeat. It is -1 after key opens and 1 for ten opens, and GetDrop
    /// treats a value above zero as a paid open.
    /// </summary>
    private int openCost;

    /// <summary>
    /// Chest effect instance under transFx, destroyed when the reveal tween shrinks transFx.
    /// </summary>
    private GameObject m_goFx;

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);

        CommonFunction.SetButtonClick(mono.btnReturn, OnClose);
        CommonFunction.SetButtonClick(mono.btnOpen, OpenOnClick);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void OnOpen()
    {
        base.OnOpen();

        CommonFunction.SetText(mono.TxtTitle, RefLanguageList.Instance.GetNewLanguage(2085));
        CommonFunction.SetText(mono.txtOpen, RefLanguageList.Instance.GetNewLanguage(2018));
        CommonFunction.SetText(mono.txtReturn, RefLanguageList.Instance.GetNewLanguage(1107));

        // Moves the window to the end of its parent so it draws over sibling windows.
        mono.transform.SetAsLastSibling();

        // The key row is hidden on every open. OpenChestByKey shows it again after calling this,
        // so that order matters.
        CommonFunction.SetObjActive(mono.goKey, false);
    }

    /// <summary>
    /// openCount is stored before CalcOpenCost reads it, and openCost before GetDrop reads it. With
    /// banAgain the open button is hidden. Otherwise the cost and original price rows are shown and
    /// the key row is hidden, which sends OpenOnClick down the paid path.
    /// </summary>
    public void OpenChest(int type, int diamond, int count = 1, bool banAgain = false)
    {
        OnOpen();
        openType = type;
        openCount = count;
        openOriginal = diamond;
        openCost = CalcOpenCost(type, diamond);

        ShowReward(GetDrop(type));

        if (banAgain)
        {
            CommonFunction.SetObjActive(mono.btnOpen.gameObject, false);
        }
        else 
        {
            CommonFunction.SetObjActive(mono.btnOpen.gameObject, true);
            CommonFunction.SetObjActive(mono.goCost, true);
            CommonFunction.SetObjActive(mono.goOriginal, true);
            CommonFunction.SetObjActive(mono.goKey, false);
        }
    }

    /// <summary>
    /// Spends one key of the given type: type 1 uses ChestKey_1 and any other value uses
    /// ChestKey_2. An openCost of -1 makes GetDrop treat the roll as free.
    /// </summary>
    public void OpenChestByKey(int type, bool openAgain = true)
    {
        OnOpen();
        openType = type;
        openCost = -1;

        if (type == 1)
        {
            GameDataManager.ChestKey_1 -= 1;

            if (openAgain)
            {
                // A key repeat is offered only while a key of that type remains. For example, with
                // 1 key before the open the count drops to 0 and the button is hidden.
                openAgain = GameDataManager.ChestKey_1 <= 0 ? false : true;
            }
        }
        else
        {
            GameDataManager.ChestKey_2 -= 1;

            if (openAgain)
            {
                openAgain = GameDataManager.ChestKey_2 <= 0 ? false : true;
            }
        }

        // Lets other windows update their key display for this type.
        Messenger<int>.Broadcast("RefreshKeyState", type);


        if (openAgain)
        {
            CommonFunction.SetObjActive(mono.btnOpen.gameObject, true);
            CommonFunction.SetObjActive(mono.goCost, false);
            CommonFunction.SetObjActive(mono.goOriginal, false);
            CommonFunction.SetObjActive(mono.goKey, true);
            CommonFunction.SetIcon(mono.imageKey, type == 1 ? "Icon_Key_1" : "Icon_Key_2");
            // Shows the keys left over the one key a repeat needs, for example "2/1".
            CommonFunction.SetText(mono.txtKey, (type == 1 ? GameDataManager.ChestKey_1 : GameDataManager.ChestKey_2) + "/1");
        }
        else
        {
            CommonFunction.SetObjActive(mono.btnOpen.gameObject, false);
        }

        ShowReward(GetDrop(type));
    }

    /// <summary>
    /// Writes each drop to the same index of mono.wndItems, so that array needs at least ten
    /// entries. This path skips ShowReward, so the tutorial reward and the single-item layout don't
    /// apply.
    /// </summary>
    public void OpenChest_Ten(int type)
    {
        OnOpen();
        openType = type;
        // The caller pays for the ten with diamonds: they roll as a paid open, not with the cost
        // left from an earlier open.
        openCost = 1;

        CommonFunction.SetObjActive(mono.btnOpen.gameObject, false);
        CommonFunction.SetObjActive(mono.goReward, false);
        CommonFunction.SetObjActive(mono.goRewardItem, false);
        CommonFunction.SetObjActive(mono.goRewardItems, true);
        CommonFunction.SetObjActive(mono.goButton, false);

        drops.Clear();
        // Each roll is reported as one chest open for the season pass task, so ten are reported in
        // all.
        for (int i = 0; i < 10; i++)
        {
            drops.Add(GetDrop(openType));
            MgrSeasonPass.Broadcast(MgrSeasonPass.TaskType.OpenChest_Total, null, 1);
        }

        for (int i = 0; i < drops.Count; i++)
        {
            DropData data = drops[i];
            RewardData rewardData = RefRewardList.Instance.Get(data.RewardId);

            // Items start hidden, and PlayRewardsAnim activates them one by one.
            mono.wndItems[i].gameObject.SetActive(false);
            mono.wndItems[i].SetData(rewardData, true);
            mono.wndItems[i].AttachFx();
            CommonFunction.AddNewReward(rewardData);
        }

        PlayChestFx(openType == 1 ? "Chest1_Open" : "Chest2_Open");

        PlayRewardsAnim();
    }

    /// <summary>
    /// Type 1 is always 10 below the original price. Other types lose 10 × type for each counted
    /// open, capped at two. For type 2 at an original of 100, count 1 gives 80 and counts of 2 and
    /// above give 60.
    /// </summary>
    private int CalcOpenCost(int type, int original)
    {
        if (type == 1)
        {
            // 新手宝箱特殊处理
            return original - 10;
        }

        return original - 10 * type * Mathf.Min(openCount, 2);
    }

    /// <summary>
    /// Rolls one drop for the chest type at the player's level, read from the Level field of the
    /// stored level-up JSON.
    /// </summary>
    private DropData GetDrop(int type)
    {
        int level = JsonUtilityPlus.ToObject(GameDataManager.PlayerLevelUpData).Get("Level").GetInt();

        // For epic chests the first paid open and the first free open each get a guaranteed
        // quality, once per profile, stored in PlayerPrefs.
        if (type == 2)
        {
            // 史诗宝箱
            if (openCost > 0 && PlayerPrefs.GetInt("EpicChest_FristOpen", 0) == 0)
            {
                // 第一次消耗充值支付，则保证有橙色
                PlayerPrefs.SetInt("EpicChest_FristOpen", 1);
                return RefDropList.Instance.RandomByQuality(type, level, EquipQuality.ORANGE);
            }

            // Key opens set openCost to -1, so they take this branch.
            if (openCost <= 0 && PlayerPrefs.GetInt("EpicChest_FristFreeOpen", 0) == 0)
            {
                // 第一次免费，则保证有紫色
                PlayerPrefs.SetInt("EpicChest_FristFreeOpen", 1);
                return RefDropList.Instance.RandomByQuality(type, level, EquipQuality.PURPLE);
            }
        }

        // Type 1, and type 2 once both flags are set, fall through to the plain roll.
        return RefDropList.Instance.Random(type, level);
    }

    /// <summary>
    /// Switches to the single-reward layout, resolves the reward for the drop and records it, then
    /// plays the chest effect and the reveal.
    /// </summary>
    private void ShowReward(DropData data)
    {
        CommonFunction.SetObjActive(mono.goReward, false);
        CommonFunction.SetObjActive(mono.goButton, false);
        CommonFunction.SetObjActive(mono.goRewardItem, true);
        CommonFunction.SetObjActive(mono.goRewardItems, false);

        RewardData reward = null;

        // While the tutorial flag is set, a type 1 chest gives a fixed reward in place of the
        // rolled one, and the open is not reported to the season pass.
        if(WndToutorial.ChestIsUnLock && openType == 1)
        {            
            reward = new RewardData
            {
                RewardType = 5,
                RewardParam = (11003).ToString(),
            };
        }
        else
        {
            MgrSeasonPass.Broadcast(MgrSeasonPass.TaskType.OpenChest_Total, null, 1);
            reward = RefRewardList.Instance.Get(data.RewardId);
        }

        // Only the table lookup can yield null here. The window then closes without playing the
        // effect or the reveal.
        if (reward == null)
        {
            Debug.LogError("Can't find reward " + data.RewardId);
            OnClose();
            return;
        }

        mono.wndItem.SetData(reward, true);
        mono.wndItem.AttachFx();
        CommonFunction.AddNewReward(reward);

        // Key opens write -1 here, but the cost row is hidden on that path.
        CommonFunction.SetText(mono.txtCost, openCost + "");
        CommonFunction.SetText(mono.txtOriginal, string.Format("<s color=#FF0000>{0}</s>", openOriginal));

        PlayChestFx(openType == 1 ? "Chest1_Open" : "Chest2_Open");

        PlayRewardAnim();
    }

    /// <summary>
    /// Loads the effect prefab from Resources and parents an instance under transFx at zero offset
    /// and unit scale. transFx is reset to full scale first because each reveal ends by shrinking
    /// it to zero. Returns without doing anything if the prefab is missing.
    /// </summary>
    private void PlayChestFx(string fxName)
    {
        GameObject fxObj = Resources.Load("Effect/UI/" + fxName) as GameObject;
        if (null == fxObj) { return; }
        mono.transFx.localScale = Vector3.one;
        m_goFx = UnityEngine.Object.Instantiate(fxObj);
        m_goFx.transform.SetParent(mono.transFx);
        m_goFx.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        m_goFx.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Single-reward timeline: a 1.2 s wait, then a 0.3 s pop to scale 1.2 that hides the name,
    /// count and description and shows goReward, then a 0.3 s return to scale 1. The name then
    /// settles from 1.2 to 1 in 0.25 s, count and description may fade in, the effect shrinks and
    /// is destroyed, and the buttons pop in. Without count and description the whole timeline takes
    /// 2.55 s.
    /// </summary>
    private void PlayRewardAnim()
    {
        Sequence s = DOTween.Sequence();
        s.AppendInterval(1.2f);
        s.Append(
                mono.wndItem.transform.DOScale(1.2f, 0.3f).OnStart(() =>
                {
                    CommonFunction.SetObjActive(mono.wndItem.txtName.gameObject, false);
                    CommonFunction.SetObjActive(mono.wndItem.txtNum.gameObject, false);
                    CommonFunction.SetObjActive(mono.wndItem.txtDesc.gameObject, false);

                    CommonFunction.SetObjActive(mono.goReward, true);
                    if (mono.wndItem.txtName)
                    {
                        mono.wndItem.txtName.transform.localScale = Vector3.one * 1.2f;
                    }

                    if (mono.wndItem.txtNum)
                    {
                        mono.wndItem.txtNum.DOFade(0, 0.1f);
                    }

                    if (mono.wndItem.txtDesc)
                    {
                        mono.wndItem.txtDesc.DOFade(0, 0.1f);
                    }

                    if(mono.goButton)
                    {
                        mono.goButton.transform.localScale = Vector3.zero;
                    }
                }));

        s.Append(
                    mono.wndItem.transform.DOScale(1, 0.3f));

        s.Append(
                mono.wndItem.txtName.transform.DOScale(1, 0.25f).OnStart(() =>
                {
                    CommonFunction.SetObjActive(mono.wndItem.txtName.gameObject, true);
                }));

        // This check runs while the sequence is built, so it sees the text SetData already wrote.
        // An empty count or description stays hidden.
        if (mono.wndItem.txtNum && !string.IsNullOrEmpty(mono.wndItem.txtNum.text))
        {
            s.Append(
                mono.wndItem.txtNum.DOFade(1, 0.25f).OnStart(() =>
                {
                    CommonFunction.SetObjActive(mono.wndItem.txtNum.gameObject, true);
                }));
        }

        if (mono.wndItem.txtDesc && !string.IsNullOrEmpty(mono.wndItem.txtDesc.text))
        {
            s.Append(
                mono.wndItem.txtDesc.DOFade(1, 0.25f).OnStart(() =>
                {
                    CommonFunction.SetObjActive(mono.wndItem.txtDesc.gameObject, true);
                }));
        }

        s.Append(mono.transFx.DOScale(0, 0.25f).OnComplete(() =>
        {
            if (m_goFx)
            {
                UnityEngine.Object.Destroy(m_goFx);
            }
        }));

        s.Append(
                mono.goButton.transform
                .DOScale(1f, 0.25f)
                .OnStart(() =>
                {
                    CommonFunction.SetObjActive(mono.goButton.gameObject, true);
                }));

        s.Play();
    }

    /// <summary>
    /// Ten-reward timeline: after the 1.2 s wait, a 0.3 s pop step shows goReward and hides the
    /// buttons. The effect shrink then runs as a separate tween alongside the rest. Each non-null
    /// grid item appears and pops for 0.6 s, so ten items take 6 s, and then the buttons scale in.
    /// </summary>
    private void PlayRewardsAnim()
    {
        Sequence s = DOTween.Sequence();

        s.AppendInterval(1.2f);
        s.Append(
                mono.wndItem.transform.DOScale(1.2f, 0.3f).OnStart(() =>
                {
                    CommonFunction.SetObjActive(mono.goReward, true);
                    if (mono.goButton)
                    {
                        mono.goButton.transform.localScale = Vector3.zero;
                    }
                }).OnComplete(() =>
                {
                    mono.transFx.DOScale(0, 0.25f).OnComplete(() =>
                    {
                        if (m_goFx)
                        {
                            UnityEngine.Object.Destroy(m_goFx);
                        }
                    });
                }));

        for (int i = 0; i < mono.wndItems.Length; i++)
        {
            // Copied into a loop-local variable so each OnStart callback activates its own item.
            var item = mono.wndItems[i];
            if (item == null)
            {
                continue;
            }
            s.Append(
                item.transform.DOScale(1.2f, 0.3f)
                   .OnStart(() =>
                   {
                       item.gameObject.SetActive(true);
                   }));
            s.Append(
                item.transform.DOScale(1, 0.3f));

        }

        s.Append(
                mono.goButton.transform
                .DOScale(1f, 0.25f)
                .OnStart(() =>
                {
                    CommonFunction.SetObjActive(mono.goButton.gameObject, true);
                }));

        s.Play();
    }
    
    /// <summary>
    /// A visible key row means the last open used a key, so this spends another key. Otherwise,
    /// when openCost is above zero, it is passed to ProcessingPlayerCT, whose callback reopens the
    /// chest with the count raised by one. For example, type 2 at 100 shows a cost of 80; paying
    /// reopens at count 2, where the next cost is 60.
    /// </summary>
    private void OpenOnClick()
    {
        if (mono.goKey.activeSelf)
        {
            OpenChestByKey(openType);
            return;
        }

        if (openCost > 0)
        {
            CommonFunction.ProcessingPlayerCT(openCost, false, () =>
            {
                OpenChest(openType, openOriginal, openCount + 1);
            });
        }
    }
    

    public override void OnClose()
    {
        base.OnClose();

        // After closing, lets the tutorial check its current step.
        WndToutorial.CheckStep();

    }
}
