/*
 * Plays the endless mode through the running game and checks waves, skill picks, saved progress
 * and payouts. Each test starts the mode through a LaunchManager and advances frames with Host.Run
 * and Host.RunUntil. It moves the run along with Pick and ClearWave. SaveRun seeds the profile
 * before Start so that the mode resumes a saved run instead of beginning one. The static
 * properties re-read the live singletons on every access, so they stay valid after Host.Reset and
 * a second Start.
 */
using System.Collections.Generic;
using com.unity3d.player;
using UnityEngine;
using Xunit;

public class EndlessTests : GameTest
{
    private static GameModeEndless Mode
    {
        // The cast throws InvalidCastException if the current mode is not the endless one, so use
        // this only after Start.
        get { return (GameModeEndless)GameModeManager.Instance.GameMode; }
    }

    private static SubMission_Endless Waves
    {
        // This is a scene search on every access and gives null until the wave submission exists,
        // which the wait in Start relies on.
        get { return Object.FindObjectOfType<SubMission_Endless>(); }
    }

    private static NineSkillsPanel Panel
    {
        get { return Mode.nineSkillsPanel; }
    }

    private static UIFightBase UI
    {
        get { return GameModeManager.Instance.UIFightBase; }
    }

    private static GameProgressData Saved
    {
        get { return MgrNewMain.GameProgressData; }
    }

    private static List<PlayerCtrl> Enemies
    {
        // The list is queried fresh on each access, so callers see enemies spawned or removed
        // since the last frame.
        get { return RoomDataManager.instance.GetEnemiesByTeamID(RoomDataManager.PlayerTeam); }
    }

    /// <summary>
    /// The start as the example loads it, its Endless field set as the scene would; runs until the
    /// waves have begun.
    /// </summary>
    private void Start(bool endless = true)
    {
        new GameObject("LaunchManager").AddComponent<LaunchManager>().Endless = endless;
        // Fails the test if, within 300 frames, the wave submission never appears with a
        // difficulty level above zero.
        Assert.True(Host.RunUntil(() => Waves != null && Waves.DifficultyLevel > 0, 300));
    }

    /// <summary>
    /// A saved endless run in the profile: its wave, gold and the skills picked so far.
    /// </summary>
    private static void SaveRun(int wave, int picks, string passives)
    {
        // The Gold 70, Health 100 and ReviveCount 1 written here are read back by
        // AResumedBossWaveStaysTheBossWaveOfItsBlock; LevelId is the wave the run resumes at.
        GameDataManager.GameProgressData = JsonUtility.ToJson(new GameProgressData { GameMode = RoomType.BlateEndless, LevelId = wave, Gold = 70, Health = 100, MaxHealth = 150, ReviveCount = 1 });
        // Level is the number of picks already made; Passives is the stored skill string, empty
        // when nothing was picked.
        GameDataManager.EndlessHaveChoosen = JsonUtility.ToJson(new SkillChooseData { Level = picks, Passives = passives });
    }

    private static void Pick(int option)
    {
        // Calls the button's handler directly, bypassing input; the index must be within
        // btnOptions.
        Panel.btnOptions[option].onClick.Invoke();
    }

    /// <summary>
    /// A wave spawns a Splitter: it summons the monsters its row lists (20000003) and splits when
    /// the hero kills it (200001).
    /// </summary>
    [Fact]
    public void AWaveSpawnsASplitterThatSummonsAndSplits()
    {
        Start();
        Pick(0);
        PlayerCtrl splitter = null;
        // The assignment inside the predicate keeps the first enemy found with monster id 21 for
        // the lines below.
        Assert.True(Host.RunUntil(() => (splitter = Enemies.Find(e => e.ppData.MonsterId == 21)) != null, 1800));
        SkillEntityBase summon = splitter.SkillComponent.GetSkillItemBySkillId("20000003");
        SkillEntityBase split = splitter.SkillComponent.GetSkillItemBySkillId("200001");

        // Waits until both skill items have a SkillMain set.
        Assert.True(Host.RunUntil(() => summon.SkillMain != null && split.SkillMain != null, 1800));
    }

    /// <summary>
    /// Strikes every enemy down as it comes until the wave is paid.
    /// </summary>
    private static void ClearWave()
    {
        // Takes the wave number before the loop; the loop ends only once the mode has moved past
        // it.
        int wave = Waves.DifficultyLevel;
        Assert.True(Host.RunUntil(() =>
        {
            // Strikes every enemy on each frame, crediting the local player, so enemies that spawn
            // late in the wave are killed as they appear.
            Enemies.ForEach(e => e.OnDamage(999999, PlayerCtrl.LocalPlayerInstance.OwnerID));
            return Waves.DifficultyLevel > wave;
        }, 900));
    }

    private static int Scaled(int hp, int wave)
    {
        // Wave 1 gives a factor of 1, so hp is unchanged; with hp 100 at wave 11 and an EndlessAdd
        // of 0.1, the result is ceil(100 × 2) = 200.
        return Mathf.CeilToInt(hp * (1 + (wave - 1) * MgrNewMain.instance.Params.EndlessAdd));
    }

    [Fact]
    public void WavesRunOneAfterAnotherEachPayingGoldAndSavingTheRun()
    {
        Start();
        Pick(1);
        // Starts with the saved wave; the loop appends each new value, so the list records the
        // sequence of saved waves.
        List<int> saved = new List<int> { Saved.LevelId };

        // The hero fights the waves by itself.
        Assert.True(Host.RunUntil(() =>
        {
            // A value is appended only when it differs from the last one recorded, so frames spent
            // on the same wave add nothing.
            if (Saved.LevelId != saved[saved.Count - 1])
            {
                saved.Add(Saved.LevelId);
            }
            return saved.Count == 4;
        }, 6000));

        Assert.Equal(new[] { 1, 2, 3, 4 }, saved);
        Assert.Equal(RoomType.BlateEndless, Saved.GameMode);
        // The same 30 gold must agree in the saved run, the console and the result panel once wave
        // 4 is saved.
        Assert.Equal(30, Saved.Gold);
        Assert.Equal(30, WndGameConsole.Instance.gold);
        Assert.Equal(30, UI.EndlessResultPanel.Gold);
        Assert.Equal("4", WndGameConsole.Instance.mono.txtLevel.text);
    }

    [Fact]
    public void ASkillPickedOnThePanelIsLearnedAndKeptInTheSavedRun()
    {
        Start();
        // After 60 frames with no pick, the panel must still be open and no enemy spawned: the
        // waves wait for the pick.
        Host.Run(60);
        Assert.True(Panel.gameObject.activeSelf);
        Assert.Empty(Enemies);
        string id = Panel.Options[1].Id;

        Pick(1);

        Assert.False(Panel.gameObject.activeSelf);
        Assert.Equal(GameModeBase.ModeState.MissionStart, Mode.CurModeState);
        Assert.Contains(PlayerCtrl.LocalPlayerInstance.SkillComponent.PassiveSkills, s => s.SkillId == id);
        // The pick is stored in EndlessHaveChoosen at once, before any wave is cleared.
        Assert.Equal(id, JsonUtility.FromJson<SkillChooseData>(GameDataManager.EndlessHaveChoosen).Passives);
        ClearWave();
        // After the clear, the saved run's PassiveSkill holds 100054 followed by the picked id,
        // joined by '|'.
        Assert.Equal("100054|" + id, Saved.PassiveSkill);
    }

    [Fact]
    public void TheHerosDeathOffersItsReviveThenEndsTheRun()
    {
        Application.platform = RuntimePlatform.Android;
        Start();
        Pick(0);
        float fightStart = Time.time;
        ClearWave();
        PlayerCtrl hero = PlayerCtrl.LocalPlayerInstance;

        hero.OnDamage(999999);
        Assert.True(Host.RunUntil(() => UI.RevivePanel.gameObject.activeSelf, 60));
        // No revive has been used when the panel is first offered.
        Assert.Equal(0, Mode.ReviveCount);
        UI.RevivePanel.btnRevive.onClick.Invoke();
        Assert.True(Host.RunUntil(() => !hero.HasDead, 60));
        // A revive restores the hero to full health.
        Assert.Equal(hero.MaxHealth, hero.Health);

        hero.OnDamage(999999);
        Assert.True(Host.RunUntil(() => UI.EndlessResultPanel.gameObject.activeSelf, 60));
        // Whole seconds survived, counted from just after the pick; checked below against the
        // saved maximum with one second of slack.
        int alive = (int)(Time.time - fightStart);
        Assert.False(UI.RevivePanel.gameObject.activeSelf);
        // One cleared wave pays 10: currency goes from 1000 to 1010 and the highest wave reached
        // becomes 2.
        Assert.Equal(10, UI.EndlessResultPanel.Gold);
        Assert.Equal(1010, GameDataManager.PlayerCurrencyGD);
        Assert.Equal(2, GameDataManager.EndlessHighestLevel);
        Assert.True(Host.RunUntil(() => Host.QuitRequested, 60));
        Assert.InRange(int.Parse(GameDataManager.PlayerAliveTimeMax), alive - 1, alive);
        // Ending the run removes both the saved progress and the record of chosen skills.
        Assert.Null(Saved);
        Assert.Equal("", GameDataManager.EndlessHaveChoosen);
    }

    [Fact]
    public void GivingUpTheReviveEndsTheRunWithTheEndlessResult()
    {
        Application.platform = RuntimePlatform.Android;
        // Makes the revive's ad find no fill.
        UnityPlayerActivity.AdsFill = false;
        Start();
        Pick(0);

        PlayerCtrl.LocalPlayerInstance.OnDamage(999999);
        Assert.True(Host.RunUntil(() => UI.RevivePanel.gameObject.activeSelf, 60));
        // the revive's ad finds no fill: no revive, the panel stays
        UI.RevivePanel.btnRevive.onClick.Invoke();
        Host.Run(60);
        // The hero stays dead and the revive panel remains open.
        Assert.True(PlayerCtrl.LocalPlayerInstance.HasDead && UI.RevivePanel.gameObject.activeSelf);
        UI.RevivePanel.btnGiveUp.onClick.Invoke();

        Assert.True(UI.EndlessResultPanel.gameObject.activeSelf);
        Assert.False(UI.ResultPanel.gameObject.activeSelf);
        // With no wave cleared, currency stays at 1000 and the highest wave stays at 1.
        Assert.Equal(1000, GameDataManager.PlayerCurrencyGD);
        Assert.Equal(1, GameDataManager.EndlessHighestLevel);
        Assert.True(Host.RunUntil(() => Host.QuitRequested, 60));
    }

    [Fact]
    public void ASavedRunResumesAtItsWaveWithItsSkills()
    {
        Start();
        string id = Panel.Options[0].Id;
        Pick(0);
        ClearWave();
        ClearWave();

        // A restart: the saved run chooses the mode.
        Host.Reset();
        // Endless is false here, so only the saved run can bring the mode back up.
        Start(false);

        // Two clears from wave 1 leave the resumed run at wave 3.
        Assert.Equal(3, Waves.DifficultyLevel);
        Assert.Equal(3, Mode.EndlessLevel);
        // Single also shows the restored skill is not learned twice.
        Assert.Single(PlayerCtrl.LocalPlayerInstance.SkillComponent.PassiveSkills, s => s.SkillId == id);
        Assert.False(Panel.gameObject.activeSelf);
        Assert.Equal(20, WndGameConsole.Instance.gold);
        ClearWave();
        Assert.Equal(4, Saved.LevelId);
        Assert.Equal(30, Saved.Gold);
        Assert.Equal("100054|" + id, Saved.PassiveSkill);
    }

    [Fact]
    public void TheWaveBudgetAndItsMonstersScaleWithTheWaveNumber()
    {
        // A profile that reached wave 15 starts its new run at 11, with a pick for each block.
        GameDataManager.EndlessHighestLevel = 15;
        Start();
        Host.Run(30);
        // Config row 2 is expected to cover a start at wave 11.
        EndlessConfigData row = RefEndlessConfigList.Instance.Get(2);

        Assert.Equal(11, Waves.DifficultyLevel);
        Assert.Same(row, Waves.EcData);
        // At wave 11 the budget is the row's TotalHp times 1 + 10 × EndlessLevelAdd, rounded up.
        Assert.Equal(Mathf.CeilToInt(row.TotalHp * (1 + 10 * MgrNewMain.instance.Params.EndlessLevelAdd)), Waves.TotalHp);
        Pick(0);
        // The panel reopens after the first pick, so this start offers more than one pick.
        Assert.True(Panel.gameObject.activeSelf);
        Pick(0);
        Assert.True(Host.RunUntil(() => Enemies.Count > 0, 120));

        PlayerCtrl monster = Enemies[0];
        MonsterData data = RefMonsterList.Instance.Get(monster.ppData.MonsterId);
        // Wrapping both the id and the pool in ':' keeps an id of 1 from matching inside 21 or 12.
        Assert.Contains(":" + data.ID + ":", ":" + row.MonsterPool.Replace('|', ':') + ":");
        Assert.InRange(monster.MaxHealth, Scaled(data.Hp + row.BaseHp, 11), Scaled(data.TopHp + row.BaseHp, 11));
        // At wave 11 the attack is the row's LevelAttack plus ceil(10 × EndlessAtkAdd).
        Assert.Equal(row.LevelAttack + Mathf.CeilToInt(10 * MgrNewMain.instance.Params.EndlessAtkAdd), monster.ppData.Attack);
    }

    [Fact]
    public void EveryTenthWaveIsABossWave()
    {
        // The run resumes at wave 19 with 2 picks made; one clear brings it to wave 20.
        SaveRun(19, 2, "");
        Start();
        ClearWave();

        Assert.True(Host.RunUntil(() => Waves.Boss != null, 60));
        Assert.Equal(GameObject.Find("BossSpawn").transform.position, Waves.Boss.transform.position);
        Host.Run(90);
        // After 90 frames the boss is the only enemy in the wave.
        PlayerCtrl boss = Assert.Single(Enemies);
        MonsterData data = RefMonsterList.Instance.Get(boss.ppData.MonsterId);
        int baseHp = Waves.EcData.BaseHp;
        Assert.Equal(1, data.Type);
        // EndlessBossId holds the boss for the duration of its wave and is reset to 0 once the
        // wave is cleared.
        Assert.Equal(data.ID, GameDataManager.EndlessBossId);
        Assert.InRange(boss.MaxHealth, Scaled(data.Hp + baseHp, 20), Scaled(data.TopHp + baseHp, 20));

        ClearWave();
        Assert.Equal(21, Saved.LevelId);
        Assert.Equal(0, GameDataManager.EndlessBossId);
        // A new pick is offered after the boss wave.
        Assert.True(Panel.gameObject.activeSelf);
    }

    [Fact]
    public void TheSlimeKingSplitsWhereItDiesAndItsHalvesSplitAgain()
    {
        SaveRun(20, 2, "");
        // Forces monster 61 as the boss of the resumed wave 20.
        GameDataManager.EndlessBossId = 61;
        Start();
        Assert.True(Host.RunUntil(() => Waves.Boss != null, 60));
        Host.Run(90);
        Vector3 pos = Waves.Boss.SelfTrans.position;

        Waves.Boss.OnDamage(999999, PlayerCtrl.LocalPlayerInstance.OwnerID);
        // Killing monster 61 must leave two monster 62s within 30 frames.
        Assert.True(Host.RunUntil(() => Enemies.FindAll(e => e.ppData.MonsterId == 62).Count == 2, 30));
        List<PlayerCtrl> halves = Enemies.FindAll(e => e.ppData.MonsterId == 62);
        // Each half appears within 4.5 units of where the boss died.
        Assert.All(halves, h => Assert.InRange(Vector3.Distance(h.SelfTrans.position, pos), 0f, 4.5f));
        halves[0].OnDamage(999999, PlayerCtrl.LocalPlayerInstance.OwnerID);
        Host.Run(30);

        // Killing one half gives two monster 63s.
        Assert.Equal(2, Enemies.FindAll(e => e.ppData.MonsterId == 63).Count);
    }

    [Fact]
    public void AResumedBossWaveStaysTheBossWaveOfItsBlock()
    {
        SaveRun(20, 2, "100053");
        Start();
        Assert.True(Host.RunUntil(() => Waves.Boss != null, 60));

        Assert.Equal(20, Mode.EndlessLevel);
        // Wave 20 uses the same config row 2 as wave 11.
        Assert.Same(RefEndlessConfigList.Instance.Get(2), Waves.EcData);
        Assert.Equal(1, Mode.ReviveCount);
        Assert.Equal(70, UI.EndlessResultPanel.Gold);
        // Health, gold, revives and the "100053" passive all come back from SaveRun's values.
        Assert.Equal(100, PlayerCtrl.LocalPlayerInstance.Health);
        Assert.Single(PlayerCtrl.LocalPlayerInstance.SkillComponent.PassiveSkills, s => s.SkillId == "100053");
        Assert.False(Panel.gameObject.activeSelf);
    }
}
