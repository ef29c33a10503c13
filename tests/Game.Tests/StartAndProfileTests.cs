/*
 * Checks how Boot creates, keeps, refreshes or wipes the stored profile. Host.Reset followed by
 * Boot stands for closing and reopening the game. Today builds the date as a yyyyMMdd integer, the
 * same shape SystemLoginDate holds.
 */
using System;
using UnityEngine;
using Xunit;

public class StartAndProfileTests : GameTest
{
    private static int Today
    {
        get { return int.Parse(DateTime.Now.ToString("yyyyMMdd")); }
    }

    [Fact]
    public void FirstLoginCreatesTheProfile()
    {
        Boot();

        // A first Boot takes the player id from the device id and starts with 1000 gold, no
        // diamonds, player level 1 and level 1.
        Assert.Equal(MgrGameDataLogin.DeviceUniqueId, GameDataManager.PlayerID);
        Assert.Equal(1000, GameDataManager.PlayerCurrencyGD);
        Assert.Equal(0, GameDataManager.PlayerCurrencyCT);
        Assert.Equal(1, GameDataManager.PlayerLevel);
        Assert.Equal(1, GameDataManager.CurrentLevel);

        JsonValue slots = JsonUtilityPlus.ToObject(GameDataManager.PlayerEquips);
        JsonValue equips = JsonUtilityPlus.ToObject(GameDataManager.PlayerEquipData);
        // The lookup has two steps: PlayerEquips maps a slot name to an owned equip's key, and
        // PlayerEquipData maps that key to its data with EquipId.
        Assert.Equal("10001", equips.Get(slots.Get("SubWeapon_1").GetString()).Get("EquipId").GetString());
        Assert.Equal("20004", equips.Get(slots.Get("Weapon_1").GetString()).Get("EquipId").GetString());
        Assert.Equal(2, equips.Count);
    }

    [Fact]
    public void SecondLoginKeepsTheProfileAndRefreshesTheDate()
    {
        Boot();
        GameDataManager.PlayerCurrencyGD = 1234;
        GameDataManager.PlayerID = "kept-id";
        // An old date and login count are stored so the restart shows the date rewritten to today
        // while the id and gold survive.
        GameDataManager.SystemLoginDate = 20000101;
        GameDataManager.PlayerLoginNum = 7;

        // A restart: the engine forgets everything but the files under the data folder.
        Host.Reset();
        Boot();

        Assert.Equal("kept-id", GameDataManager.PlayerID);
        Assert.Equal(1234, GameDataManager.PlayerCurrencyGD);
        Assert.Equal(Today, GameDataManager.SystemLoginDate);
    }

    [Fact]
    public void RetryFlagWipesTheProfile()
    {
        Boot();
        GameDataManager.PlayerCurrencyGD = 5;
        // Opening a chest writes PlayerPrefs keys such as SeasonPassTask_4, so the wipe can be
        // seen removing them.
        WndChestReward.Instance.OpenChest(2, 0);
        GameDataManager.RetryInitData = 1;

        Host.Reset();
        Boot();

        Assert.Equal(1000, GameDataManager.PlayerCurrencyGD);
        // The wipe also resets its own flag, so the next Boot does not wipe again.
        Assert.Equal(0, GameDataManager.RetryInitData);
        Assert.False(PlayerPrefs.HasKey("EpicChest_FristFreeOpen") || PlayerPrefs.HasKey("SeasonPassTask_4"));
    }

    [Fact]
    public void RefreshAddNumSetsTheLoginCountAndAddsTheTotals()
    {
        Boot();
        MgrGameDataLogin login = MgrGameDataLogin.Instance;

        // Type 1 sets the login count, so 4 then 2 leaves 2. Type 2 adds, so 3 + 3 gives 6
        // battles. Type 3 gives 5 kills and type 4 gives 1.
        login.OnRefreshAddNum(1, 4);
        login.OnRefreshAddNum(1, 2);
        login.OnRefreshAddNum(2, 3);
        login.OnRefreshAddNum(2, 3);
        login.OnRefreshAddNum(3, 5);
        login.OnRefreshAddNum(4, 1);
        login.OnRefreshAddNum(5, 9);

        Assert.Equal(2, GameDataManager.PlayerLoginNum);
        Assert.Equal(6, GameDataManager.PlayerBattleNum);
        Assert.Equal(5, GameDataManager.PlayerKillsNum);
        Assert.Equal(1, GameDataManager.PlayerOnesNum);
    }
}
