/*
 * Opens the game's windows after a boot and drives them as a player would. It clicks their buttons
 * through onClick, then reads back the shown texts and the stored profile. The areas covered are
 * chests, combine results, the info window, the currency exchange, the daily bonus, the equipment
 * grid, red dots, the model cache, grids and traditional Chinese text. EquipCount and
 * OwnedEquipIds parse PlayerEquipData afresh each time, so they always see the latest stored
 * value. BootEnglish makes every expected text the English one.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WindowTests : GameTest
{
    public WindowTests()
    {
        // The model cache lives in the process; the engine reset destroyed what it held.
        MgrModel.Instance.InitLogout();
    }

    /// <summary>
    /// The component's own object must carry a Button; the click runs its listeners without any
    /// input events.
    /// </summary>
    private static void Click(Component button) => button.GetComponent<Button>().onClick.Invoke();

    private static int EquipCount => JsonUtilityPlus.ToObject(GameDataManager.PlayerEquipData).Count;

    /// <summary>
    /// Each stored equip is mapped to its EquipId, so duplicates count once per copy.
    /// </summary>
    private static string[] OwnedEquipIds =>
        JsonUtilityPlus.ToObject(GameDataManager.PlayerEquipData).GetKeys()
            .Select(k => JsonUtilityPlus.ToObject(GameDataManager.PlayerEquipData).Get(k).Get("EquipId").GetString()).ToArray();

    private static EquipInfo Info(string id, string equipId, int lvl = 1)
    {
        JsonValue json = JsonValue.Object();
        json.Add("Id", id);
        json.Add("EquipId", equipId);
        json.Add("EquipLvl", lvl);
        // equipId must be numeric, since it is parsed to find the table row.
        return new EquipInfo(json, RefEquipList.Instance.Get(int.Parse(equipId)));
    }

    private void BootEnglish()
    {
        Boot();
        GameDataManager.SystemLanguage = "English";
    }

    [Fact]
    public void ChestOpenAgainChargesDiamondsAndCreditsTheDrop()
    {
        BootEnglish();
        GameDataManager.PlayerCurrencyCT = 100;
        WndChestReward wnd = WndChestReward.Instance;

        wnd.OpenChest(1, 50);
        int gold = GameDataManager.PlayerCurrencyGD, equips = EquipCount;
        // Diamonds go from 100 to 60, which matches the 40 shown as the cost of opening again.
        Click(wnd.mono.btnOpen);

        Assert.Equal(60, GameDataManager.PlayerCurrencyCT);
        // A drop is either 100 gold or one new equip.
        Assert.True(GameDataManager.PlayerCurrencyGD == gold + 100 || EquipCount == equips + 1);
        Assert.Equal("Chest reward", wnd.mono.TxtTitle.text);
        Assert.Equal("40", wnd.mono.txtCost.text);
        Assert.NotEqual("", wnd.mono.wndItem.txtName.text + wnd.mono.wndItem.txtNum.text);
        // The button row appears only after the reveal finishes.
        Assert.True(Host.RunUntil(() => wnd.mono.goButton.activeSelf, 200));
        // Both opens count toward the season pass task.
        Assert.Equal(2, PlayerPrefs.GetInt("SeasonPassTask_4"));
    }

    [Fact]
    public void NotEnoughDiamondsShowsTheHintAndChangesNothing()
    {
        BootEnglish();
        GameDataManager.PlayerCurrencyCT = 30;
        WndChestReward.Instance.OpenChest(2, 100);
        int gold = GameDataManager.PlayerCurrencyGD, equips = EquipCount;

        // 30 diamonds are below the cost, so the click only opens the hint. The hint closes by
        // itself within 70 steps.
        Click(WndChestReward.Instance.mono.btnOpen);

        Assert.Equal(30, GameDataManager.PlayerCurrencyCT);
        Assert.Equal(gold, GameDataManager.PlayerCurrencyGD);
        Assert.Equal(equips, EquipCount);
        Assert.True(WndNewHint.Instance.isOpen);
        Assert.Equal("Not enough diamonds", WndNewHint.Instance.mono.txtHint.text);
        Host.Run(70);
        Assert.False(WndNewHint.Instance.isOpen);
    }

    [Fact]
    public void OpenByKeySpendsAKeyAndHidesOpenAgainWhenNoneIsLeft()
    {
        BootEnglish();
        GameDataManager.ChestKey_1 = 2;
        WndChestReward wnd = WndChestReward.Instance;

        // Opening by key spends one of the two keys. With one left, opening again stays offered.
        wnd.OpenChestByKey(1);
        Assert.Equal(1, GameDataManager.ChestKey_1);
        Assert.True(wnd.mono.btnOpen.gameObject.activeSelf);
        Assert.Equal("1/1", wnd.mono.txtKey.text);

        // Spending the last key hides the open-again button.
        Click(wnd.mono.btnOpen);
        Assert.Equal(0, GameDataManager.ChestKey_1);
        Assert.False(wnd.mono.btnOpen.gameObject.activeSelf);
    }

    [Fact]
    public void TenAtOnceFillsTenCells()
    {
        BootEnglish();
        WndChestReward wnd = WndChestReward.Instance;
        int gold = GameDataManager.PlayerCurrencyGD, equips = EquipCount;

        wnd.OpenChest_Ten(1);
        Assert.True(Host.RunUntil(() => wnd.mono.goButton.activeSelf, 400));

        Assert.All(wnd.mono.wndItems, item => Assert.True(item.gameObject.activeSelf && item.txtName.text + item.txtNum.text != ""));
        // Integer division counts gold drops by 100. For example, +400 gold and 6 new equips give
        // 4 + 6 = 10.
        Assert.Equal(10, (GameDataManager.PlayerCurrencyGD - gold) / 100 + EquipCount - equips);
        Assert.Equal(10, PlayerPrefs.GetInt("SeasonPassTask_4"));
    }

    [Fact]
    public void EpicChestGuaranteesHoldOnceEachAndTheTenOpenCountsAsPaid()
    {
        BootEnglish();
        GameDataManager.ChestKey_2 = 1;
        WndChestReward wnd = WndChestReward.Instance;

        // The first key open of chest 2 and the first ten-open each show their guaranteed item in
        // the first cell.
        wnd.OpenChestByKey(2);
        Assert.Equal("Cloud shield", wnd.mono.wndItem.txtName.text);
        wnd.OpenChest_Ten(2);
        Assert.Equal("Dragon shield", wnd.mono.wndItems[0].txtName.text);

        int orange = OwnedEquipIds.Count(id => id == "11004");
        for (int i = 0; i < 5; i++)
        {
            wnd.OpenChest(2, 100);
        }
        // The five paid opens add at most four copies of 11004.
        Assert.InRange(OwnedEquipIds.Count(id => id == "11004") - orange, 0, 4);
    }

    [Fact]
    public void CombineResultShowsTheUsedCopiesTheNewItemAndItsFirstImprovedStat()
    {
        BootEnglish();

        WndCombineResult.Instance.Show(Info("a", "20004"), Info("b", "20005"));
        WndCombineResultMono mono = WndCombineResult.Instance.mono;

        Assert.True(WndCombineResult.Instance.isOpen);
        // All three used copies and the old item show the source equip, and the result shows the
        // upgraded one.
        Assert.All(new[] { mono.itemUsed1, mono.itemUsed2, mono.itemUsed3, mono.itemOld }, i => Assert.Equal("Short sword", i.txtName.text));
        Assert.Equal("Long sword", mono.itemResult.txtName.text);
        Assert.Equal(("Attack", "20", "40"), (mono.txtAttr.text, mono.txtValueOld.text, mono.txtValueNew.text));
        // Passing true includes inactive rows, so effects[1] exists even though it is hidden.
        WndItemEquipEffectMono[] effects = mono.goAttr.GetComponentsInChildren<WndItemEquipEffectMono>(true);
        Assert.Equal("Attack up 15%", effects[0].Text.text);
        Assert.False(effects[1].gameObject.activeSelf);

        // Clicking the mask closes the window.
        Click(mono.goMask.transform);
        Assert.False(WndCombineResult.Instance.isOpen);
    }

    [Fact]
    public void SkillEffectRowShowsAPassiveOfTheTable()
    {
        BootEnglish();

        WndCombineResult.Instance.Show(Info("a", "20004"), Info("b", "20004"));

        WndItemEquipEffectMono row = WndCombineResult.Instance.mono.goAttr.GetComponentsInChildren<WndItemEquipEffectMono>(true)[0];
        // The skill row shows the passive's id, and its icon is shown only for a passive present
        // in the table.
        Assert.Equal("Skill: 100054", row.Text.text);
        Assert.True(row.Icon.gameObject.activeSelf && RefPassiveDataList.Instance.Get("100054") != null);
    }

    [Fact]
    public void CommonInfoShowsItsTitleAndText()
    {
        BootEnglish();

        WndCommonInfo.Instance.OnOpen(1, 2);

        Assert.Equal("Info", WndCommonInfo.Instance.mono.txtTitle.text);
        Assert.Equal("How to play", WndCommonInfo.Instance.mono.txtContent.text);
        Assert.True(WndCommonInfo.Instance.wnd.activeSelf);
    }

    [Fact]
    public void CurrencyExchangeSpendsDiamondsForGoldThenCallsBack()
    {
        BootEnglish();
        GameDataManager.PlayerCurrencyCT = 50;
        int calls = 0;

        WndCurrencyExchange.Instance.Show(20, () => calls++);
        Click(WndCurrencyExchange.Instance.mono.btnExchange.transform);

        // 20 diamonds buy 200 gold on top of the new profile's 1000. The callback runs once and
        // the window closes.
        Assert.Equal((30, 1200, 1), (GameDataManager.PlayerCurrencyCT, GameDataManager.PlayerCurrencyGD, calls));
        Assert.False(WndCurrencyExchange.Instance.isOpen);
    }

    [Fact]
    public void CurrencyExchangeWithoutEnoughDiamondsOnlyHints()
    {
        BootEnglish();
        GameDataManager.PlayerCurrencyCT = 5;
        int calls = 0;

        WndCurrencyExchange.Instance.Show(20, () => calls++);
        Click(WndCurrencyExchange.Instance.mono.btnExchange.transform);

        // Nothing changes when diamonds run short; the cost turns red and the hint opens.
        Assert.Equal((5, 1000, 0), (GameDataManager.PlayerCurrencyCT, GameDataManager.PlayerCurrencyGD, calls));
        Assert.Equal(CommonFunction.colorRed, WndCurrencyExchange.Instance.mono.txtCost.color);
        Assert.True(WndNewHint.Instance.isOpen);
    }

    [Fact]
    public void DailyBonusClaimsOncePerDay()
    {
        BootEnglish();
        Assert.True(WndDailyBonus.Instance.CanRecv);
        // The profile as yesterday's session left it (days 1 and 2 claimed), then today's start.
        GameDataManager.SystemLoginDate = int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
        GameDataManager.PlayerLoginNum = 2;
        Host.Reset();
        Boot();

        WndDailyBonus.Instance.OnOpen();
        WndDailyBonusMono mono = WndDailyBonus.Instance.mono;
        WndItemDailyBonus[] days = mono.goGrid.GetComponentsInChildren<WndItemDailyBonus>();
        // The rows are zero-based, so days[2] is day 3, the claimable one after days 1 and 2.
        Assert.Equal(("Day 3", "Silver Key"), (days[2].txtTitle.text, days[2].txtItem.text));
        Assert.True(days[2].goRecv.activeSelf && days[1].goRecved.activeSelf && !days[3].goRecved.activeSelf);
        Click(mono.btnRecv.transform);

        // Claiming gives the silver key, counts the claim and stamps today, which blocks a second
        // claim even after a restart.
        Assert.Equal(1, GameDataManager.ChestKey_1);
        Assert.Equal(3, GameDataManager.PlayerLoginNum);
        Assert.Equal(int.Parse(DateTime.Now.ToString("yyyyMMdd")), GameDataManager.SystemLoginDate);
        Assert.False(WndDailyBonus.Instance.CanRecv);
        Assert.False(mono.btnRecv.activeSelf);
        Assert.True(days[2].goRecved.activeSelf);
        Assert.False(WndNewMain.Instance.mono.goDailyBonusDot.activeSelf);
        Host.Reset();
        Boot();
        Assert.False(WndDailyBonus.Instance.CanRecv);
    }

    [Fact]
    public void DailyBonusStopsAfterTheSeventhClaim()
    {
        BootEnglish();
        GameDataManager.SystemLoginDate = 20000101;
        GameDataManager.PlayerLoginNum = 7;

        WndDailyBonus.Instance.OnOpen();

        // Seven claims end the bonus even when the stored date is long past.
        Assert.False(WndDailyBonus.Instance.CanRecv);
        Assert.All(WndDailyBonus.Instance.mono.goGrid.GetComponentsInChildren<WndItemDailyBonus>(), d => Assert.True(d.goRecved.activeSelf));
    }

    [Fact]
    public void EquipmentGridSortsEquipsAndSwapsSaveTheSlots()
    {
        BootEnglish();
        CommonFunction.AddNewEquip("a", "11003");
        CommonFunction.AddNewEquip("b", "20005");
        CommonFunction.AddNewEquip("c", "10001");
        WndNewEquip wnd = WndNewEquip.Instance;

        wnd.OnOpen();
        wnd.OnMdiSelected(true);
        Host.Run(5);
        // The grid lists equips in the order they were added until btnPosition re-sorts them to b,
        // a, c.
        Assert.Equal(new[] { "a", "b", "c" }, wnd.EquipData.Select(e => e.Id));
        Assert.Equal("Attack: 20  HP: 165  Reduction: 0", wnd.mono.txtATK.text);
        Click(wnd.mono.btnPosition);
        Assert.Equal(new[] { "b", "a", "c" }, wnd.mono.lstItem.Select(i => i.data.Id));

        Click(wnd.mono.lstItem[0].imgQuality);
        Click(WndNewEquipInfo.Instance.mono.btnEquip);
        // b is equipped into Weapon_2 and the attack line updates from 20 to 69.
        Assert.Equal("b", JsonUtilityPlus.ToObject(GameDataManager.PlayerEquips).Get("Weapon_2").GetString());
        Assert.Equal("Attack: 69  HP: 165  Reduction: 0", wnd.mono.txtATK.text);

        wnd.StartExchange(wnd.EquipData.First(e => e.Id == "a"));
        // Clicking the sub-weapon slot while exchanging puts a into it.
        Click(wnd.GetEquipItem(EquipType.SubWeapon, 1).mono);
        Assert.Equal("a", JsonUtilityPlus.ToObject(GameDataManager.PlayerEquips).Get("SubWeapon_1").GetString());
        JsonValue slots = JsonUtilityPlus.ToObject(GameDataManager.PlayerEquips);
        slots.Add("SubWeapon_2", "c");
        // Writing the slots directly shows that GetEquipPart reads the stored slots.
        GameDataManager.PlayerEquips = JsonUtilityPlus.ToString(slots);
        Assert.Equal(("SubWeapon_1", "SubWeapon_2"), (wnd.GetEquipPart("a"), wnd.GetEquipPart("c")));
        Assert.False(wnd.mono.maskButton.activeSelf);
        // OrderBy makes the check independent of the grid's sort order.
        Assert.Equal(new[] { "1", "c" }, wnd.EquipData.Select(e => e.Id).OrderBy(x => x));
    }

    [Fact]
    public void EquipmentWindowOpensWithNoOverlayOrMask()
    {
        Boot();
        CommonFunction.AddNewReward(RefRewardList.Instance.Get(7));

        WndNewEquip.Instance.OnOpen();
        WndNewEquip.Instance.OnMdiSelected(true);
        Host.Run(3);

        Assert.False(WndNewEquip.Instance.mono.maskButton.activeSelf);
        WndItemBagMono cell = WndNewEquip.Instance.mono.lstItem[0];
        // The first cell holds the new equip without the check or lock overlay.
        Assert.Equal((true, false, false), (cell.data != null, cell.goCheck.activeSelf, cell.goLock.activeSelf));
    }

    [Fact]
    public void RedDotShowsNewEquipsThenTheUpgradableCount()
    {
        BootEnglish();
        string dot = null;
        Callback<string> listener = s => dot = s;
        // Messenger is static, so the listener is removed in finally to keep it from firing in
        // later tests.
        Messenger<string>.AddListener("RefreshRedDot_EQUIP", listener);
        try
        {
            CommonFunction.AddNewReward(RefRewardList.Instance.Get(7));
            WndNewEquip.Instance.OnOpen();
            WndNewEquip.Instance.OnMdiSelected(true);
            Host.Run(3);
            Assert.Equal("New", dot);
            Assert.True(WndNewEquip.Instance.mono.lstItem[0].goCanUse.activeSelf);

            WndNewEquip.Instance.ClearNewEquipFlag();
            // Once the new flag is cleared, the dot switches from "New" to the upgradable count.
            Assert.Equal("2", dot);
            Assert.False(WndNewEquip.Instance.mono.lstItem[0].goCanUse.activeSelf);
        }
        finally
        {
            Messenger<string>.RemoveListener("RefreshRedDot_EQUIP", listener);
        }
    }

    [Fact]
    public void MgrModelCachesALoadedModel()
    {
        var got = new System.Collections.Generic.List<UiModelItem>();

        MgrModel.Instance.GetModelObj("Model/Hero_1", got.Add);
        MgrModel.Instance.GetModelObj("Model/Hero_1", got.Add);

        Assert.Equal(2, got.Count);
        // The second request gets the same cached object, and the callback runs for each request.
        Assert.Same(got[0], got[1]);
        Assert.Equal("Hero_1", got[0].obj.name);
    }

    [Fact]
    public void GridFindsAnItemById()
    {
        GridBaseMono grid = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Test/Grid")).GetComponent<GridBaseMono>();

        // Item id 2 is named "B", and an id missing from the grid gives null.
        Assert.Equal("B", grid.GetBaseItemByItemId(2).itemObj.name);
        Assert.Null(grid.GetBaseItemByItemId(3));
    }

    [Fact]
    public void TraditionalChineseReadsTheTraditionalColumns()
    {
        BootEnglish();
        // "Chinese2" selects the traditional columns, both in the language table and in the task
        // table.
        GameDataManager.SystemLanguage = "Chinese2";

        Assert.Equal("寶箱獎勵", RefLanguageList.Instance.GetNewLanguage(2085));
        Assert.Equal("開寶箱", RefTaskList.Instance.Get(2).GetName());
        Assert.Equal("開5個寶箱", RefTaskList.Instance.Get(2).GetDesc());
    }
}
