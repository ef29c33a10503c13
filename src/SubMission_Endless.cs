/*
 * Runs endless mode as waves grouped in blocks of ten, where every tenth wave is a boss.
 * SubMissionStart works out the wave from saved progress or from the highest level reached,
 * credits gold, may open the skill panel, saves progress and re-applies chosen passives. Update
 * waits on needWarning, shows the warning and starts the wave: RefreshConfig loads the HP budget
 * and monster pool for normal waves, and BossComing spawns the boss on the tenth. When a wave is
 * cleared, PlayerDie calls MissionUpdate, which advances the counters, pays gold, saves and sets
 * needWarning again. SpawnMonster spends TotalHp and scales each monster's HP and attack by the
 * wave number.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;
using DG.Tweening;
using System;

public class SubMission_Endless : SubMission
{
    /// <summary>
    /// endlessLevel picks the config row (clamped to maxLevel), endlessSubLevel is the position
    /// within the block, and _difficultyLevel is the absolute wave number.
    /// </summary>
    private int endlessLevel = 1;
    private int endlessSubLevel = 1;
    /// <summary>
    /// Replaced in SubMissionStart by the endless config row count; config lookups clamp
    /// endlessLevel to it.
    /// </summary>
    private int maxLevel = 10;
    int _difficultyLevel;
    /// <summary>
    /// Set on start and by MissionUpdate; Update clears it when the next wave begins.
    /// </summary>
    bool needWarning;
    /// <summary>
    /// Current endless config row. RefreshConfig loads it, or BossComing does when the run starts
    /// on a boss wave before any row was loaded.
    /// </summary>
    private EndlessConfigData ecData;
    float warnCountDown = 0.5f;

    public int DifficultyLevel { get { return _difficultyLevel; } }
    public EndlessConfigData EcData { get { return ecData; } }

    public Transform BossSpawnTrans;
    public CharacterBaseCtrl Boss;
    /// <summary>
    /// Per-instance bar, unlike the static one in the boss stage; created on the first boss and
    /// reused after that.
    /// </summary>
    HpBarCtrl bossBar;  //血条显示
    public HpBarCtrl BossBar { get { return bossBar; } }

    /// <summary>
    /// Set once a boss has spawned; until then, deaths during the boss wave are ignored.
    /// </summary>
    bool _haveSpawnBoss;

    /// <summary>
    /// 初始化stage
    /// </summary>
    public void Init(string monsterIds, float maxRange, string spawnTime)
    {
        SetBasicConfig(monsterIds, maxRange, spawnTime);     
    }

    public override void SubMissionStart()
    {       

        int difficulty = 1;
        if (MgrNewMain.GameProgressData != null)
        {
            // Resuming a run credits the saved gold to both the result panel and the console.
            GameModeManager.Instance.UIFightBase.EndlessResultPanel.AddGold(MgrNewMain.GameProgressData.Gold);
            BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.AddGold(RewardType.Gold, Vector3.zero, MgrNewMain.GameProgressData.Gold, 20f);

            _difficultyLevel = MgrNewMain.GameProgressData.LevelId;
            // Integer division: LevelId 23 gives difficulty 2, endlessLevel 3 and sub-level 3.
            difficulty = (_difficultyLevel - 1) / 10;
            endlessLevel = difficulty + 1;
            // Multiples of ten map to sub-level 10, the boss wave, rather than 0: LevelId 30 gives
            // sub-level 10 with endlessLevel 3.
            if (_difficultyLevel % 10 == 0)
            {
                endlessSubLevel = 10;
            }
            else
            {
                endlessSubLevel = _difficultyLevel % 10;
            }

            ((GameModeEndless)GameModeManager.Instance.GameMode).EndlessLevel = _difficultyLevel;
            // The skill panel opens when resuming at the highest level or at the first wave of a
            // block. Already chosen levels are subtracted: difficulty 2 with a saved Level of 1
            // offers 2.
            if (_difficultyLevel == GameDataManager.EndlessHighestLevel || (_difficultyLevel % 10 == 1))
            {
                int srcLevel = 0;
                if (!string.IsNullOrEmpty(GameDataManager.EndlessHaveChoosen))
                {
                    srcLevel = JsonUtility.FromJson < SkillChooseData >(GameDataManager.EndlessHaveChoosen).Level;
                }

                ShowSkillPanel(difficulty + 1 - srcLevel);
            }
        }
        else
        {
            // With no saved progress, the skill panel always opens with difficulty + 1 choices.
            difficulty = (GameDataManager.EndlessHighestLevel - 1) / 10;
            // Without saved progress, the run starts at the first wave of the block holding the
            // highest level (27 gives 21). The 20 skipped waves are paid as 20 * EndlessRewardGold.
            _difficultyLevel = ((GameDataManager.EndlessHighestLevel - 1) / 10) * 10 + 1;
            ((GameModeEndless)GameModeManager.Instance.GameMode).EndlessLevel = _difficultyLevel;
            endlessLevel = difficulty + 1;
            ShowSkillPanel(difficulty + 1);

            GameModeManager.Instance.UIFightBase.EndlessResultPanel.AddGold((_difficultyLevel - 1) * MgrNewMain.instance.Params.EndlessRewardGold);
            BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.AddGold(RewardType.Gold, Vector3.zero, (_difficultyLevel - 1) * MgrNewMain.instance.Params.EndlessRewardGold, 20f);
        }

        BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.SetEndlessLevelText(_difficultyLevel);

        // The warning is shown from Update instead of by the base.
        ShowWarnning = false;
        maxLevel = BaseRefDataSingleton<RefEndlessConfigList, EndlessConfigData>.Instance.refList.Count;
        base.SubMissionStart();
        // Zeroed after base start so SpawnMonster spawns nothing until RefreshConfig sets the wave
        // budget.
        TotalHp = 0;
        needWarning = true;
        // Saves the starting wave straight away.
        BackupData();

        //必要的学习
        LearnRecord();
    }

    /// <summary>
    /// Re-applies the passives saved in EndlessHaveChoosen. Each non-empty entry of the '|' list is
    /// added to the local player and then counted in LearnDic, so "a|b|a" adds a twice and leaves
    /// a:2, b:1.
    /// </summary>
    private void LearnRecord()
    {
        if (!string.IsNullOrEmpty(GameDataManager.EndlessHaveChoosen))
        {
            string[] ss = JsonUtility.FromJson<SkillChooseData>(GameDataManager.EndlessHaveChoosen).Passives.ToStrs('|');
            int l = ss.Length;
            for(int i = 0;i<l;i++)
            {
                if (!string.IsNullOrEmpty(ss[i]))
                {
                    PlayerCtrl.LocalPlayerInstance.SkillComponent.AddPassive(ss[i]);
                }
            }
            for (int i = 0; i < l; i++)
            {
                string sr = ss[i];
                if (!string.IsNullOrEmpty(sr))
                {
                    if (GameModeManager.Instance.UIFightBase.LearnDic.ContainsKey(sr))
                    {
                        GameModeManager.Instance.UIFightBase.LearnDic[sr] += 1;
                    }
                    else
                    {
                        GameModeManager.Instance.UIFightBase.LearnDic.Add(sr, 1);
                    }
                }
            }
        }       
    }

    protected override void Update()
    {
        if (_missionState != MissionState.Start)
        {
            return;
        }
        if (needWarning)
        {
            // warnCountDown is never reset, so only the first wave waits 0.5 s. Later waves start
            // on the frame after MissionUpdate sets needWarning.
            warnCountDown -= Time.deltaTime;
            if (warnCountDown < 0)
            {
                needWarning = false;
                ShowWarningUI();
                

                // Sub-level 10 is the boss wave; every other wave loads a config row and spawns
                // from the pool.
                if (endlessSubLevel != 10)
                    RefreshConfig();
                else
                    BossComing();

            }
        }

        // The base CheckTime is skipped during the boss wave.
        if (endlessSubLevel != 10)
            CheckTime();
    }

    /// <summary>
    /// A normal wave advances when the budget is spent and no enemy is left. The boss wave advances
    /// when the boss has spawned, a character of another side dies and the local team has no
    /// enemies; that branch also clears the bar, drops the intro timer and releases the damage
    /// handler.
    /// </summary>
    public override void PlayerDie(string playerId)
    {
        if (endlessSubLevel != 10)
        {
            //关卡
            if (TotalHp <= 0 && RoomDataManager.instance.GetPlayersBySkillTarget(PlayerCtrl.LocalPlayerInstance.ppData.TeamID, PlayerCtrl.LocalPlayerInstance.OwnerID, SkillTargetEnum.Enemy, true).Count <= 0)
            {
                MissionUpdate();
            }
        }
        else
        {
            if (!_haveSpawnBoss)
            {
                return;
            }

            //其他玩家
            var character = RoomDataManager.instance.GetPlayerCtrl(playerId);
            if (character != null && character != PlayerCtrl.LocalPlayerInstance && character.SideID != PlayerCtrl.LocalPlayerInstance.SideID)
            {

                if (RoomDataManager.instance.GetEnemiesByTeamID(PlayerCtrl.LocalPlayerInstance.ppData.TeamID).Count <= 0)
                {
                    if (bossBar != null)
                    {
                        bossBar.Clear();
                    }
                    Timer.DelTimer("boss");
                    GameModeManager.Instance.GameMode.Notify.release<int>(MyNotify.Type.EVENT_UNPACK_BOSS_DAMAGE, SetBossHp);
                    MissionUpdate();
                }              
            }
        }
    }

    public override void SubMissionEnd()
    {
        base.SubMissionEnd();
        // Gold missions remove the local player's Invincible buff at the end.
        if (IsGoldMission)
        {
            PlayerCtrl.LocalPlayerInstance.BuffManager.RemoveBuffByType(SkillEffectType.Invincible);
        }
    }

    /// <summary>
    /// Fills hp with the HP given to the new monster, or 0 when nothing spawns. The budget is
    /// charged the unscaled roll plus ecData.BaseHp before scaling: a roll of 300 with BaseHp 200
    /// takes 500 from TotalHp, and at wave 11 with EndlessAdd 0.1 the monster gets 500 × 2 = 1000.
    /// </summary>
    protected override void SpawnMonster(Vector3 spawnPoint, out int hp)
    {
        //防止无线循环刷怪
        if (TotalHp <= 0)
        {
            hp = 0;
            return;
        }
        // Picks a monster from the current region list; the row with id 1 is the fallback.
        MonsterData data = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(RegionIds);
        if (data == null)
        {
            //防止子区域怪物被刷完而没有其他怪物
            data = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(1);
        }

        hp = RandomTool.Range(data.Hp, data.TopHp);
        hp += ecData.BaseHp;
        TotalHp = Mathf.Max(0, TotalHp - hp);

        hp = Mathf.CeilToInt(hp * (1 + (_difficultyLevel - 1) * MgrNewMain.instance.Params.EndlessAdd));
        if (data != null)
        {
            // Faces away from the mission start point, turned by a random yaw of up to 75 degrees
            // either side.
            Quaternion q = Quaternion.LookRotation(spawnPoint - GameModeManager.Instance.CurMission.StartPoint.position);

            var mons = RoomDataManager.instance.CreateMonster(data, spawnPoint, new Vector3(0, q.eulerAngles.y + RandomTool.Range(-75, 75), 0), hp);
            // Score is one per 1000 scaled HP, at least 1. Exp share is the scaled HP over
            // _backupTotalHp, times ExpPercent.
            mons.ppData.PlayerScore = Mathf.Max(1, Mathf.CeilToInt(hp * 1f / 1000));
            mons.ppData.ExpPercent = hp * 1f / _backupTotalHp * ExpPercent;
            // Attack is the row's LevelAttack plus (wave − 1) × EndlessAtkAdd, rounded up:
            // LevelAttack 50 at wave 6 with EndlessAtkAdd 2.5 gives 50 + 13 = 63.
            mons.ppData.Attack = ecData.LevelAttack + Mathf.CeilToInt((_difficultyLevel - 1) * MgrNewMain.instance.Params.EndlessAtkAdd);
        }
        else
        {
            hp = 0;
        }
    }

    /// <summary>
    /// Serialises a freshly filled GameProgressData into GameDataManager.GameProgressData as JSON.
    /// </summary>
    private void BackupData()
    {
        GameProgressData data = new GameProgressData();
        data.SaveData();
        GameDataManager.GameProgressData = JsonUtility.ToJson(data);
        DebugGame.Log(data, DebugColor.Purple);
    }

    /// <summary>
    /// BackupData runs after the counters and EndlessLevel are updated. Past sub-level 10 the block
    /// rolls over: the sub-level goes back to 1, endlessLevel rises, the stored boss id is cleared
    /// so the next boss is picked again, and a one-choice skill panel opens. Clearing wave 30
    /// leaves wave 31, sub-level 1, endlessLevel 4.
    /// </summary>
    private void MissionUpdate()
    {
        endlessSubLevel++;
        _difficultyLevel++;
        BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.AddGold(RewardType.Gold, Vector3.zero, MgrNewMain.instance.Params.EndlessRewardGold, 20f);
        GameModeManager.Instance.UIFightBase.EndlessResultPanel.AddGold(MgrNewMain.instance.Params.EndlessRewardGold);
        ((GameModeEndless)GameModeManager.Instance.GameMode).EndlessLevel = _difficultyLevel;
        BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.SetEndlessLevelText(_difficultyLevel);

        BackupData();
        if (endlessSubLevel > 10)
        {
            GameDataManager.EndlessBossId = 0;
            endlessSubLevel = 1;
            endlessLevel++;
            ShowSkillPanel(1);
        }
        needWarning = true;
    }

    /// <summary>
    /// Handler for EVENT_UNPACK_BOSS_DAMAGE, registered in BossComing and released when the boss
    /// wave is cleared.
    /// </summary>
    void SetBossHp(int hp)
    {
        bossBar.SetValue(hp);
    }

    /// <summary>
    /// A stored EndlessBossId is reused. Otherwise a random boss is picked and stored, so resuming
    /// inside a block meets the same boss; the row with id 57 is the fallback.
    /// </summary>
    void BossComing()
    {
        GameModeManager.Instance.GameMode.Notify.add<int>(MyNotify.Type.EVENT_UNPACK_BOSS_DAMAGE, SetBossHp);

        MonsterData data = null;
        if (GameDataManager.EndlessBossId == 0)
        {
            data = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.GetRandomBoss(false);
            GameDataManager.EndlessBossId = data.ID;
        }
        else
        {
            data = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(GameDataManager.EndlessBossId);
        }

        if(data == null)
        {
            data = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(57);
        }

        var hp = RandomTool.Range(data.Hp, data.TopHp);
        if (ecData == null)
        {
            //防止出现第十一波小怪及一波以上boss
            int id = Mathf.Min(maxLevel, endlessLevel);
            ecData = BaseRefDataSingleton<RefEndlessConfigList, EndlessConfigData>.Instance.Get(id);
        }
        hp += ecData.BaseHp;
        TotalHp = Mathf.Max(0, TotalHp - hp);

        // Boss HP follows the same charge-then-scale rule as SpawnMonster.
        hp = Mathf.CeilToInt(hp * (1 + (_difficultyLevel - 1) * MgrNewMain.instance.Params.EndlessAdd));
        if (data != null)
        {
            int dataId = data.ID;
            // Spawned at BossSpawnTrans, turned to −90 degrees about y.
            Boss = RoomDataManager.instance.CreateMonster(data, BossSpawnTrans.position, new Vector3(0, -90, 0), hp, false);
            Boss.ppData.PlayerScore = Mathf.Max(1, Mathf.CeilToInt(hp * 1f / 1000));
            Boss.ppData.ExpPercent = hp * 1f / _backupTotalHp * ExpPercent;
            Boss.ppData.Attack = ecData.LevelAttack + Mathf.CeilToInt((_difficultyLevel - 1) * MgrNewMain.instance.Params.EndlessAtkAdd);
            // Paused and invincible for the length of the current layer-0 animator state, read
            // before "show" plays. The "boss" timer then unpauses it, shows the bar and re-enables
            // player buttons.
            Boss.AiComponent.Pause = true;
            float bossAnimTime = Boss.Animator.GetCurrentAnimatorStateInfo(0).length;
            Boss.Animator.Play("show", 0, 0);
            _haveSpawnBoss = true;
            Timer.AddTimer(bossAnimTime, "boss").OnCompleted(() =>
            {
                //boss和玩家可以动起来
                if (Boss != null)
                {
                    Boss.AiComponent.Pause = false;
                    ActiveHp(true);
                }
                if (PlayerButtonEventReg.instance != null)
                    PlayerButtonEventReg.instance.SetActive(true);
            });

            SkillEffect skillEffect = new SkillEffect
            {
                skillId = dataId + "_" + 5,
                buffTarget = SkillEffect.BuffTargetType.Atker,
                effectType = SkillEffectType.Invincible,
                effectInterval = -1,
                effectTime = bossAnimTime,
                buffProbability = 100,
                SuperpositionMax = 1,
            };

            // The buff key is the boss data id joined to the numeric value of Invincible.
            Boss.RPC_BuffAdd(dataId + "_" + (int)(skillEffect.effectType), skillEffect);

            if (Boss.characterType == CharacterType.Boss)
            {
                if (bossBar == null)
                {
                    bossBar = GameObject.Instantiate(Resources.Load<GameObject>("Canvas_BossHP")).GetComponent<HpBarCtrl>();
                    bossBar.transform.localPosition = Vector3.zero;
                    bossBar.transform.localScale = Vector3.one;
                }

                int maxHpBoss = 0;
                // A combined boss's bar maximum is rebuilt by GetSubHpTotal_Endless from new
                // rolls, not taken from the spawned boss.
                if (BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.isCombineBoss(Boss.ppData.MonsterId))
                {
                    maxHpBoss = GetSubHpTotal_Endless(Boss.ppData.MonsterId);
                }
                else
                {
                    maxHpBoss = Boss.MaxHealth;
                }

                bossBar.Init(Boss.ppData.MonsterId, maxHpBoss);
            }

            // Hidden until the intro timer ends.
            ActiveHp(false);

        }

    }

    /// <summary>
    /// 无尽模式boss血量
    /// </summary>
    int GetSubHpTotal_Endless(int mid)
    {
        MonsterData md = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(mid);
        int subHpTotal = 0;

        if(md.Extend.Length > 0)
        {
            int[] subHpMids = md.Extend.ToInts('|');

            for (int i = 0; i < subHpMids.Length; i++)
            {
                subHpTotal += GetSubHpTotal_Endless(subHpMids[i]);
            }
        }
        return Mathf.CeilToInt(RandomTool.Range(md.Hp, md.TopHp) * (1 + (_difficultyLevel - 1) * MgrNewMain.instance.Params.EndlessAdd)) + subHpTotal;
    }

    /// <summary>
    /// Loads the row for min(maxLevel, endlessLevel), so blocks beyond the table reuse the last
    /// row. MonsterPool entries are "monsterId:limitCount" joined by '|'; an empty pool keeps the
    /// previous RegionIds.
    /// </summary>
    void RefreshConfig()
    {
        int id = Mathf.Min(maxLevel, endlessLevel);
        ecData = BaseRefDataSingleton<RefEndlessConfigList, EndlessConfigData>.Instance.Get(id);
        // The budget scales with EndlessLevelAdd: 10000 at wave 21 with 0.05 gives 10000 × 2 =
        // 20000. _backupTotalHp keeps the full budget for the exp share in SpawnMonster.
        TotalHp = _backupTotalHp = Mathf.CeilToInt(ecData.TotalHp * (1 + (_difficultyLevel - 1) * MgrNewMain.instance.Params.EndlessLevelAdd));
        if (!string.IsNullOrEmpty(ecData.MonsterPool))
        {
            string[] regions = ecData.MonsterPool.ToStrs('|');
            int l = regions.Length;
            RegionIds = new List<RegionId>();
            for (int i = 0; i < l; i++)
            {
                int[] reg = regions[i].ToInts(':');
                RegionId rid = new RegionId();
                rid.MonsterId = reg[0];
                rid.LimitCount = reg[1];

                RegionIds.Add(rid);
            }
        }
    }

    /// <summary>
    /// Opens the endless skill panel with showCount choices.
    /// </summary>
    private void ShowSkillPanel(int showCount)
    {
        ((GameModeEndless)GameModeManager.Instance.GameMode).nineSkillsPanel.OnOpen(showCount);
    }

    /// <summary>
    /// Unlike the boss stage, this does not move the player. The text is language entry 2155
    /// formatted with the wave number, and HideWarning runs after warningTm seconds through
    /// TimerSystem, which takes milliseconds.
    /// </summary>
    protected override void ShowWarningUI(float warningTm = 1.5f, float moveTm = 1f)
    {
        BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.ShowWarning(true, string.Format(BaseRefDataSingleton<RefLanguageList, LanguageData>.Instance.GetNewLanguage(2155), _difficultyLevel));
        MgrMusic.Instance.PlaySound(Vector3.zero, "Effect_Combat_Warning", 1f, MgrMusic.SoundType.Sound2D, 1);
        if (PlayerButtonEventReg.instance != null)
            PlayerButtonEventReg.instance.SetActive(false);
        TimerSystem.Inst.AddTimer((int)(1000 * warningTm), new Callback(() => { HideWarning(); }), false);
    }

    /// <summary>
    /// Shows or hides this instance's bar; nothing happens without one.
    /// </summary>
    public void ActiveHp(bool active)
    {
        if (bossBar != null)
        {
            bossBar.gameObject.SetActive(active);
        }
        BossActive(active);
    }

    void BossActive(bool a)
    {
        if (bossBar == null)
        {
            return;
        }

        if (bossBar.gameObject.activeSelf != a)
        {
            bossBar.gameObject.SetActive(a);
        }
    }
}
