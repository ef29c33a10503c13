/*
 * Drives the solo game mode end to end through the test host: it boots a profile, runs frames
 * until a mission loads, then ends missions, kills the hero or restarts, and checks what the
 * stored profile and the scene hold afterwards. Solo, Hero, Click and Shown read shared singletons
 * and find UI by scene path, so they only work once Boot has built the scene. BootAt presets the
 * guide and start level before Boot. Tests that restart call Host.Reset and then Boot again, and
 * wait for CurMission, because every later check reads the newly loaded mission.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoloGameTests : GameTest
{
    private static GameModeSolo Solo
    {
        // The cast assumes the booted mode is the solo one; any other mode makes it throw
        // InvalidCastException.
        get { return (GameModeSolo)GameModeManager.Instance.GameMode; }
    }

    private static PlayerCtrl Hero
    {
        get { return PlayerCtrl.LocalPlayerInstance; }
    }

    private static void Click(string path)
    {
        // GameObject.Find returns null for a missing or inactive object, so this throws unless the
        // button is shown; that is why the tests wait on Shown before clicking.
        GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
    }

    private static bool Shown(string path)
    {
        GameObject go = GameObject.Find(path);
        // A missing path answers false instead of throwing.
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// A profile past the guide that starts at the given level.
    /// </summary>
    private void BootAt(int levelId)
    {
        // 6 is the value the guide test finds once the guide is done, so the profile boots as one
        // that has already played it.
        GameDataManager.HandGuideLevel = 6;
        // This must be set before Boot so that the mission that loads is this level.
        WndSelectLevel.Instance.CurrentLevel = levelId;
        Boot();
        // The bool from RunUntil is not checked here; a level that never loads shows up as a null
        // CurMission in the test's own checks.
        Host.RunUntil(() => GameModeManager.Instance.CurMission != null, 100);
    }

    [Fact]
    public void ANewProfilePlaysTheGuideAndWalksThroughTheDoorIntoTheNextLevel()
    {
        // A plain Boot on an empty profile starts the guide level, id 0, as the next assertion
        // checks.
        Boot();
        Host.RunUntil(() => GameModeManager.Instance.CurMission != null, 100);
        Assert.Equal(0, GameModeManager.Instance.CurMission.LevelId);

        // The door only opens after the guide fight, so the 3000-step budget has to cover the
        // whole fight.
        Assert.True(Host.RunUntil(() => GameModeManager.Instance.CurMission.Door.Open, 3000));
        Assert.Empty(RoomDataManager.instance.GetEnemiesByTeamID(RoomDataManager.PlayerTeam));
        // the guide's Zombies struck the hero before they fell
        Assert.True(Hero.Health < Hero.MaxHealth);
        // the fallen monsters left the scene: the hero is the only character in it
        Assert.Equal(new[] { Hero }, GameObject.FindObjectsOfType<PlayerCtrl>());
        // This lets the after-fight UI settle. The skill panel may or may not appear, and clicking
        // it while it is hidden would throw.
        Host.Run(60);
        if (Shown("UIFight/UIFightBase/SkillPanel"))
        {
            Click("UIFight/UIFightBase/SkillPanel/Option0");
        }
        // Holding the vertical axis walks the hero forward through the open door.
        Host.SetAxis("Vertical", 1);
        // The null check covers the frames between missions, when there is no current mission.
        Assert.True(Host.RunUntil(() => GameModeManager.Instance.CurMission != null && GameModeManager.Instance.CurMission.LevelId == 1, 300));

        Assert.Null(GameObject.Find("Level0_Guide"));
        Assert.NotNull(GameObject.Find("Level1_1"));
        // Walking into level 1 leaves the guide level at the same value that BootAt presets.
        Assert.Equal(6, GameDataManager.HandGuideLevel);
    }

    [Fact]
    public void TheChapterEndPaysOnceWithItsExpAndMatsThenTheNextStartPlaysTheNextChapter()
    {
        BootAt(3);
        Host.Run(5);
        // This is the run saved at the start of level 3; its gold, exp and mats are edited and
        // written back as JSON so the next Boot resumes them.
        GameProgressData saved = MgrNewMain.GameProgressData;
        saved.Gold = 8;
        saved.GameExp = 30;
        // Mats are written as id_count, so "3001_9" becomes 9 of mat 3001, as the check on
        // PlayerMats shows.
        saved.Mats = "3001_9";
        GameDataManager.GameProgressData = JsonUtility.ToJson(saved);
        Host.Reset();
        Boot();
        Host.RunUntil(() => GameModeManager.Instance.CurMission != null, 100);
        // The gold is read after the resume and before the mission ends, so the only change
        // expected is the run's 8.
        int gold = GameDataManager.PlayerCurrencyGD;

        // Level 3 is the last level of chapter 1 in the shipped table, so ending it moves
        // CurrentLevel to 4, the first level of chapter 2. The game is not cleared, because 4 is
        // the last level.
        Solo.MissionEnd();
        Assert.True(Host.RunUntil(() => Host.QuitRequested, 120));

        Assert.True(GameModeManager.Instance.UIFightBase.ResultPanel.gameObject.activeSelf);
        Assert.Equal(4, GameDataManager.CurrentLevel);
        Assert.False(GameDataManager.GameClear);
        Assert.Equal(gold + 8, GameDataManager.PlayerCurrencyGD);
        Assert.Equal(30, JsonUtilityPlus.ToObject(GameDataManager.PlayerLevelUpData).Get("Exp").GetInt());
        Assert.Equal(9, JsonUtilityPlus.ToObject(GameDataManager.PlayerMats).Get("3001").GetInt());

        Host.Reset();
        Boot();
        Host.RunUntil(() => GameModeManager.Instance.CurMission != null, 100);
        Assert.Equal(4, GameModeManager.Instance.CurMission.LevelId);
        // After the restart the gold is still gold + 8, which shows the chapter's pay is not
        // credited a second time.
        Assert.Equal(gold + 8, GameDataManager.PlayerCurrencyGD);
    }

    [Fact]
    public void TheLastChapterEndingClearsTheGame()
    {
        BootAt(4);
        // Level 4 is the table's LastLevel. MissionEnd sets GameClear straight away, before any
        // frame runs.
        GameDataManager.CurrentLevel = 4;
        Solo.MissionEnd();

        Assert.True(GameDataManager.GameClear);
        Assert.True(Host.RunUntil(() => Host.QuitRequested, 120));
    }

    [Fact]
    public void ALastChapterOfTwoLevelsClearsTheGameAndTheNextStartKeepsThePlayerInIt()
    {
        // the tables with a second level (id 5) in the last chapter
        string resources = Host.ResourcesPath;
        string folder = Path.Combine(DataPath, "Resources");
        Directory.CreateDirectory(folder);
        // TrimEnd twice drops trailing whitespace and then the closing bracket, so a row can be
        // appended before a new "]".
        string table = File.ReadAllText(Path.Combine(resources, "Level.json")).TrimEnd().TrimEnd(']');
        // This takes the text from the row with Id 4 onward and relabels it as id 5 with Level 2,
        // which gives chapter 2 a second level.
        string row = table.Substring(table.IndexOf("{\"Id\": 4,")).Replace("\"Id\": 4,", "\"Id\": 5,").Replace("\"Level\": 1,", "\"Level\": 2,");
        File.WriteAllText(Path.Combine(folder, "Level.json"), table + "," + row + "]");
        // The path is swapped only while Init reads the table and is then restored. The loaded
        // list keeps the extra row, and later loads read the shipped files.
        Host.ResourcesPath = folder;
        RefLevelList.Instance.Init();
        Host.ResourcesPath = resources;
        try
        {
            BootAt(5);
            // The player is on level 5 while CurrentLevel stays 4. Ending the last level clears
            // the game, and after reloading the table CurrentLevel is still 4.
            GameDataManager.CurrentLevel = 4;
            Solo.MissionEnd();

            Assert.True(GameDataManager.GameClear);
            Assert.True(Host.RunUntil(() => Host.QuitRequested, 120));
            RefLevelList.Instance.Init();
            Assert.Equal(4, GameDataManager.CurrentLevel);
        }
        finally
        {
            // Resetting and reloading from the shipped resources keeps the extra level 5 from
            // leaking into other tests.
            Host.Reset();
            RefLevelList.Instance.Init();
        }
    }

    [Fact]
    public void DeathOpensTheReviveWhileOneIsLeftThenEndsTheGame()
    {
        // as the Android player, with an ad that the stand-in fills
        Application.platform = RuntimePlatform.Android;
        BootAt(1);
        // Picking the first skill option starts the fight; fightStart is taken after the pick.
        Host.RunUntil(() => Shown("UIFight/UIFightBase/SkillPanel2/Option0"), 100);
        Click("UIFight/UIFightBase/SkillPanel2/Option0");
        float fightStart = Time.time;
        Host.Run(90);
        // Damage equal to the current health kills the hero.
        Hero.OnDamage(Hero.Health, "Monster");
        Host.Run(40);
        Assert.True(Shown("UIFight/UIFightBase/RevivePanel"));
        Assert.Equal(0, Solo.ReviveCount);

        Click("UIFight/UIFightBase/RevivePanel/Revive");
        // Right after the click the hero is still dead; the revive lands within the next 60 steps
        // and restores full health.
        Assert.True(Hero.HasDead);
        Assert.True(Host.RunUntil(() => !Hero.HasDead, 60));
        Assert.False(Shown("UIFight/UIFightBase/RevivePanel"));
        Assert.Equal(Hero.MaxHealth, Hero.Health);

        // The second death gets no revive offer. It goes to the result panel and a quit, and the
        // stored run is replaced with an empty string.
        Hero.OnDamage(Hero.Health, "Monster");
        Host.Run(80);
        Assert.False(Shown("UIFight/UIFightBase/RevivePanel"));
        Assert.True(GameModeManager.Instance.UIFightBase.ResultPanel.gameObject.activeSelf);
        Assert.True(Host.QuitRequested);
        Assert.Equal("", GameDataManager.GameProgressData);
        // the time alive counts the fight, not the wait before it
        Assert.InRange(int.Parse(GameDataManager.PlayerAliveTimeMax), (int)(Time.time - fightStart) - 2, (int)(Time.time - fightStart));
    }

    [Fact]
    public void AHeroDyingWhileItsFlowersWaitToFlyIsOfferedTheReviveOnTime()
    {
        BootAt(1);
        List<string> errors = new List<string>();
        // Only exceptions are collected, so warnings or errors logged while the hero dies do not
        // fail the test.
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) errors.Add(text); };
        Host.RunUntil(() => Shown("UIFight/UIFightBase/SkillPanel2/Option0"), 100);
        // the flower skill 20000057 comes with the passive 100053; its fly waits 1.2 s
        Click("UIFight/UIFightBase/SkillPanel2/Option" + System.Array.FindIndex(GameModeManager.Instance.UIFightBase.SkillPanel2.Options, p => p.Id == "100053"));
        // This waits until the hero actually casts 20000057, so the death that follows lands
        // during that skill.
        Assert.True(Host.RunUntil(() => ((SkillComponent_Normal)Hero.SkillComponent).CurUseSkillId == "20000057", 3000));
        // The short run after the cast starts puts the death inside the flowers' wait before they
        // fly.
        Host.Run(20);

        Hero.OnDamage(Hero.Health, "Monster");
        // After the death the revive panel must be shown, and no exception may have been logged on
        // the way.
        Host.Run(35);

        Assert.True(Shown("UIFight/UIFightBase/RevivePanel"));
        Assert.Empty(errors);
    }

    [Fact]
    public void TheRunSavedAtTheStartOfALevelResumesOnTheNextStart()
    {
        BootAt(2);
        Host.Run(5);
        // Boot saves the run at the start of the level, so level and mode are already stored after
        // a few steps.
        GameProgressData saved = MgrNewMain.GameProgressData;
        Assert.Equal(2, saved.LevelId);
        Assert.Equal(RoomType.BlateSolo, saved.GameMode);
        saved.Gold = 77;
        saved.PlayerLevel = 4;
        saved.Health = 42;
        saved.ReviveCount = 0;
        // Passives are stored joined with "|", so appending adds 100053 to those already saved.
        saved.PassiveSkill += "|100053";
        GameDataManager.GameProgressData = JsonUtility.ToJson(saved);

        Host.Reset();
        Boot();
        Host.RunUntil(() => GameModeManager.Instance.CurMission != null, 100);

        Assert.Equal(2, GameModeManager.Instance.CurMission.LevelId);
        Assert.Equal(42, Hero.Health);
        // The revive count of 0 and the health of 42 come back from the save rather than from a
        // fresh run.
        Assert.Equal(0, Solo.ReviveCount);
        Assert.Equal(77, GameModeManager.Instance.UIFightBase.ResultPanel.Gold);
        // the run's gold and level are kept with their texts and saved again as they were
        Assert.Equal(77, MgrNewMain.GameProgressData.Gold);
        Assert.Equal(4, MgrNewMain.GameProgressData.PlayerLevel);
        Assert.Equal(77, WndGameConsole.Instance.gold);
        Assert.Contains(Hero.SkillComponent.PassiveSkills, p => p.SkillId == "100053");
        // 100054 is the passive shown for equip 20004, the starting weapon. Single checks that
        // resuming does not add it a second time on top of the saved list.
        Assert.Single(Hero.SkillComponent.PassiveSkills, p => p.SkillId == "100054");
    }

    [Fact]
    public void ALevelEventTriggersAsTheChapterRandomizerSays()
    {
        BootAt(1);
        int eventId = 0;

        // Level 1 triggers no event and level 2 does. The ref id is filled only so that it can be
        // looked up in the event table.
        Assert.False(Solo.TriggerGameEvent(RefLevelList.Instance.Get(1), ref eventId));
        Assert.True(Solo.TriggerGameEvent(RefLevelList.Instance.Get(2), ref eventId));
        Assert.NotNull(RefGameEventList.Instance.Get(eventId));
    }
}
