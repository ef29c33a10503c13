/*
 * Checks the data tables loaded from the JSON resources: lookups by id, chapter and group, the
 * answers for missing ids, language text, weighted random draws, and the date format of the JSON
 * helper. Only the first test and the monster-group test boot; the others call the table
 * singletons directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TablesTests : GameTest
{
    [Fact]
    public void EveryTableLoadsThroughTheStart()
    {
        Boot();

        // The shipped table has two chapters. Chapter 1 holds levels 1 to 3, so Get(1, 4) has no
        // row, and level 4 is the last one.
        Assert.Equal(2, RefLevelList.Instance.GetChapterCount());
        Assert.Equal(3, RefLevelList.Instance.GetLevelCount(1));
        Assert.Equal(2, RefLevelList.Instance.Get(1, 2).Id);
        Assert.Null(RefLevelList.Instance.Get(1, 4));
        Assert.Equal(4, RefLevelList.Instance.LastLevel);
        Assert.Equal("Level1", RefLevelList.Instance.Get(1).ChapterIconName);
        Assert.Equal(new List<int> { 1, 2, 5, 2 }, RefLevelList.Instance.GetChapterRewards(1));
        Assert.Equal(100, RefLevelUpList.Instance.Get(1).LvlUpExp);
        Assert.Equal(4, RefMissionConfigList.Instance.Get(1021).MissonType);
        Assert.Equal("Hero_1", RefModelList.Instance.Get(1).ModelName);
        Assert.Equal(100, RefPowerList.Instance.Get(1).SizeGold);
        Assert.Equal(2, RefLotteryList.Instance.GetByLotteryId(1).Count);
        Assert.Equal(1, RefSeasonPassList.Instance.Part);
        Assert.Equal("Attack +20", RefTalentEffectList.Instance.Get(1).GetDescriptionByLevel(3));
        Assert.Equal(3f, RefSpecialRuneDataList.Instance.GetDataByID(1).Pointer_CircleSize);
        // The role model name matches the model table's entry for id 1 on a fresh profile.
        Assert.Equal("Hero_1", GameDataManager.GetRoleModeName());
    }

    [Fact]
    public void MissingIdsAnswerNullOrEmpty()
    {
        // Unknown ids answer null, an empty list or an empty string rather than throwing.
        Assert.Null(RefLevelList.Instance.Get(99));
        Assert.Empty(RefLevelList.Instance.GetReward(99));
        Assert.Empty(RefLevelList.Instance.GetChapterRewards(99));
        Assert.Null(RefRewardList.Instance.Get(99));
        Assert.Null(RefLotteryList.Instance.Get(99));
        Assert.Empty(RefLotteryList.Instance.GetByLotteryId(99));
        Assert.Null(RefSpecialRuneDataList.Instance.GetDataByID(99));
        Assert.Equal("", RefLanguageList.Instance.GetNewLanguage(99));
    }

    [Fact]
    public void LanguageTextFollowsTheSystemLanguageWithArguments()
    {
        GameDataManager.SystemLanguage = "English";
        // Text 1018 takes an argument, so 3 is formatted into the current language's text.
        Assert.Equal("Day 3", RefLanguageList.Instance.GetNewLanguage(1018, 3));
        GameDataManager.SystemLanguage = "Chinese";
        Assert.Equal("第3天", RefLanguageList.Instance.GetNewLanguage(1018, 3));
        Assert.Equal("银钥匙", RefLanguageList.Instance.GetNewLanguage(2046));
    }

    [Fact]
    public void LotteryRandomDrawsByWeight()
    {
        LotteryData lottery = RefLotteryList.Instance.Get(1);
        Dictionary<int, int> counts = new Dictionary<int, int> { { 1, 0 }, { 2, 0 }, { 5, 0 } };
        // The ranges are ±100 around 1000, 600 and 400, which are 50%, 30% and 20% of the 2000
        // draws.
        for (int i = 0; i < 2000; i++)
        {
            counts[RefLotteryList.Instance.Random(lottery).ID]++;
        }
        Assert.InRange(counts[1], 900, 1100);
        Assert.InRange(counts[2], 500, 700);
        Assert.InRange(counts[5], 300, 500);
    }

    [Fact]
    public void WeightedIndexNeverPicksAZeroWeight()
    {
        for (int i = 0; i < 200; i++)
        {
            // Only index 1 has a weight above zero, so every one of the 200 draws must land on it.
            Assert.Equal(1, RandomTool.ReturnResultIndex(new float[] { 0, 0.5f, 0 }, 100));
        }
    }

    [Fact]
    public void LevelRewardsComeFromTheDropRanges()
    {
        for (int i = 0; i < 50; i++)
        {
            // Each draw gives one or two rewards, all from ids 1, 2 and 5.
            List<int> rewards = RefLevelList.Instance.GetReward(1);
            Assert.InRange(rewards.Count, 1, 2);
            Assert.All(rewards, id => Assert.Contains(id, new[] { 1, 2, 5 }));
        }
    }

    [Fact]
    public void RewardIconsFallBackToTheirEquipOrKey()
    {
        // Reward 5 takes an equip icon and reward 3 a key icon, while reward 1 keeps the gold
        // icon.
        Assert.Equal("Icon_Equip_11003", RefRewardList.Instance.Get(5).Icon);
        Assert.Equal("Icon_Key_1", RefRewardList.Instance.Get(3).Icon);
        Assert.Equal("Icon_Gold", RefRewardList.Instance.Get(1).Icon);
    }

    [Fact]
    public void TaskValuesAreParsedOnLoad()
    {
        TaskData task = RefTaskList.Instance.Get(2);
        // Num and RewardPoints are parsed to integers on load, and Condition stays a string.
        Assert.Equal(5, task.Num);
        Assert.Equal("2", task.Condition);
        Assert.Equal(20, task.RewardPoints);
        Assert.Single(RefTaskList.Instance.GetTasksByGroup(1));
    }

    [Fact]
    public void JsonHelperPlusRoundTripsDatesInItsFormat()
    {
        // The 250 ms are set so the round trip can show that the format drops milliseconds.
        NotificationDataMsg msg = new NotificationDataMsg { MessageType = 2, TitleStr = "t", Time = new DateTime(2024, 1, 31, 8, 5, 9, 250) };

        string json = JsonHelperPlus.ToJson(msg);
        NotificationDataMsg back = JsonHelperPlus.FromJson<NotificationDataMsg>(json);

        // The key is written as lowercase "time" and the value as yyyy-MM-dd HH:mm:ss.
        Assert.Contains("\"time\":\"2024-01-31 08:05:09\"", json);
        Assert.Equal(new DateTime(2024, 1, 31, 8, 5, 9), back.Time);
        Assert.Equal(2, back.MessageType);
        // Empty input gives null rather than throwing.
        Assert.Null(JsonHelperPlus.FromJson<NotificationDataMsg>(""));
    }

    [Fact]
    public void GetByGroupDrawsEachMonsterNoMoreThanItsCount()
    {
        Boot();
        // counts 5 and 2 give ticks 2 and 1: an odd count runs out with a tick left
        List<RegionId> regions = new List<RegionId>(new RoguelikeData { Monster_1 = 5, Monster_2 = 2 }.ConvertToRegions(false));
        List<int> ids = new List<int>();
        // Seven draws use up the combined counts, 5 + 2.
        for (int i = 0; i < 7; i++)
        {
            ids.Add(RefMonsterList.Instance.GetByGroup(regions).ID);
        }

        // Exactly five draws give monster 1, so the other two are monster 2, and both limits end
        // at 0.
        Assert.Equal(5, ids.FindAll(id => id == 1).Count);
        Assert.Equal(new[] { 0, 0 }, regions.ConvertAll(r => r.LimitCount));
    }

    [Fact]
    public void ARowWithNoDrawableMonsterGivesOnlyWhatItHas()
    {
        // Monster_2000 alone, and a grouped row whose pick weights are all zero
        Assert.Equal(new[] { 2000 }, new RoguelikeData { Monster_2000 = 3 }.ConvertToRegions(false).ConvertAll(r => r.MonsterId));
        Assert.Empty(new RoguelikeData { Group = 1, Monster_1 = 3 }.ConvertToRegions(false));
    }
}
