/*
 * Runs the level-by-level solo mode. GameStart creates the local player and picks the starting
 * level in this priority: the guide level 0 when HandGuideLevel is below 5, then saved progress,
 * then the level chosen in the level select window, then level 1 of the chapter of
 * GameDataManager.CurrentLevel. The EnterLevel coroutine unloads the previous level scene, loads
 * the level's scene additively behind a fading loading screen and initialises its MissionManager.
 * Each MissionEnd either enters the next level of the same chapter or, when none is left, unlocks
 * the next chapter and opens the result panel. Monster kills add scaled gold, and player deaths
 * spend revives or end the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CSProtocal;
using CustomSystem;
using Launch.ChannelSDK;
using NewMain.DataType;
using Random = System.Random;
using SkillTrigger;
using SkillTrigger.Buff;
using TrackingSys;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameModeSolo : GameModeBasic
{
    /// <summary>
    /// Level index within the chapter. EnterLevel resets it from the table entry, and MissionEnd
    /// adds one to look up the next level.
    /// </summary>
    private int _loadlevel = 1;
    /// <summary>
    /// Scene of the finished level. MissionEnd sets it, and the next EnterLevel unloads it and then
    /// clears it; empty means there is nothing to unload.
    /// </summary>
    private string oldSceneName = "";
    
    private MissionConfigItem _missionConfig;
    /// <summary>
    /// Seconds of play summed while missions run, compared with the stored best in GameOver.
    /// </summary>
    private float _gameTimeF;
    
    //当前关卡
    private LevelData _curLevelDt;
    /// <summary>
    /// Read-only access to the starting level data chosen in GameStart, whose chapter drives every
    /// next-level lookup.
    /// </summary>
    public LevelData CurLevelDt { get { return _curLevelDt; } }
    /// <summary>
    /// Randomizer data for the starting chapter, used by TriggerGameEvent. When it is null no event
    /// fires.
    /// </summary>
    private LevelRandomizerData _curLevelEvent;
    /// <summary>
    /// Unloaded together with its loaded assets in ExitGame when set.
    /// </summary>
    private AssetBundle _sceneAb;
    
    //query next level
    private int _loadLevelId;
    
    private bool _hasLoadBundle = false;

    private GameObject goLevel;


    /// <summary>
    /// AddNotify must run before DelayStart starts the game, so deaths are handled from the first
    /// level on.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _hasLoadBundle = false;
        ReviveCount = 1;//初始一次复活
        _playerIndex = 100;
        AddNotify();
        DelayStart();
    }

    //InitPlayer
    protected void InitPlayer()
    {
        // Builds the local player controller from fixed starting stats (speed 25, base radius 1.5,
        // model radius 0.5, base health, zero score and passive points) with auto-skill AI and
        // joystick input, and leaves the object inactive here.
        CharacterBaseCtrl playerCtrl = RoomDataManager.instance.CreateCtrl("MainPlayer");
        playerCtrl.gameObject.layer = 20; 
        PlayerPrivateData playerPrivateData = new PlayerPrivateData();
        playerPrivateData.PlayerID = GameDataManager.PlayerID;
        playerPrivateData.isRobot = false;
        playerPrivateData.MoveSpeed = 25f;
        playerPrivateData.AutoSkillAI = true;
        playerPrivateData.TeamID = RoomDataManager.PlayerTeam;
        playerPrivateData.PassivePoint = 0;
        playerPrivateData.playerMaxHealth = PlayerPrivateData.BaseHealth;
        playerPrivateData.PlayerScore = 0;
        playerPrivateData.BaseRadius = 1.5f;
        playerPrivateData.ModelRadius = 0.5f;
        playerCtrl.Init(playerPrivateData, null);
        playerCtrl.InitPlayerAI();
        (playerCtrl as PlayerCtrl).BindJoyStick();
        playerCtrl.gameObject.SetActive(false);
    }
    
    //DelayStart
    private void DelayStart()
    {
        // Collects garbage and unloads unused assets before the new game builds its player and
        // scene.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        GameStart(null);
    }

    protected override void GameStart(object[] data)
    {
        base.GameStart(data);
        _gameTimeF = 0;
        _modeState = ModeState.Start;
        NotifyModeState();
        InitPlayer();
        // curData is read only in the last branch, for its chapter.
        LevelData curData = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(GameDataManager.CurrentLevel);
        
        // 引导模式
        if(GameDataManager.HandGuideLevel < 5)
        {
            // Guide mode takes priority over saved progress. Level id 0 is the guide level, and
            // HandGuideLevel is reset to 0 until MissionEnd sets it to 5 on leaving level 0.
            _loadLevelId = 0;
            _curLevelDt = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(_loadLevelId);
            GameDataManager.HandGuideLevel = 0;
        }
        //离线存档进入
        else if (MgrNewMain.GameProgressData != null)
        {
            // Saved progress restores the player, level id, revives, experience bar, level and
            // gold labels, collected gold, experience, rewards and materials.
            PlayerCtrl.LocalPlayerInstance.ResumeOfflineData(MgrNewMain.GameProgressData,RoomType.BlateSolo);
            _loadLevelId = MgrNewMain.GameProgressData.LevelId;
            _curLevelDt = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(_loadLevelId);
            ReviveCount = MgrNewMain.GameProgressData.ReviveCount;
            WndGameConsole.Instance.SetAbsSlider(MgrNewMain.GameProgressData.FightExpPercent,MgrNewMain.GameProgressData.LevelId);
            WndGameConsole.Instance.mono.Level.text = "Lv."+ MgrNewMain.GameProgressData.PlayerLevel.ToString();
            WndGameConsole.Instance.mono.txtGold.text = MgrNewMain.GameProgressData.Gold.ToString();
            GameModeManager.Instance.UIFightBase.ResultPanel.AddGold(MgrNewMain.GameProgressData.Gold);
            List<int> rewardIds = new List<int>();
            if (!string.IsNullOrEmpty(MgrNewMain.GameProgressData.SoloRewardStrs))
            {
                // Reward ids are stored as one string split on '|'; for example "3|7" gives ids 3
                // and 7. An empty string adds none.
                int[] progressLevelRewards = ValueParseTool.ToInts(MgrNewMain.GameProgressData.SoloRewardStrs, '|');
                rewardIds.AddRange(progressLevelRewards);
            }
            GameModeManager.Instance.UIFightBase.ResultPanel.AddExpAndReward(MgrNewMain.GameProgressData.GameExp,rewardIds);
            if (!string.IsNullOrEmpty(MgrNewMain.GameProgressData.Mats))
            {
                GameModeManager.Instance.UIFightBase.ResultPanel.AddMats(MgrNewMain.GameProgressData.Mats);
            } 
        }
        // 关卡跳转
        else if (BaseWndSingleton<WndSelectLevel, WndSelectLevelMono>.Instance.CurrentLevel>0)
        {
            // A positive level chosen in the level select window is entered directly.
            _loadLevelId = BaseWndSingleton<WndSelectLevel, WndSelectLevelMono>.Instance.CurrentLevel;
            _curLevelDt = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(_loadLevelId);
        }
        // 正常进入
        else
        { 
            // Default start is level 1 of the chapter that holds the player's current level.
            _curLevelDt = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(curData.Chapter, 1);
            _loadLevelId = _curLevelDt.Id;
        }
        // Loaded after the branches so that it matches the chapter actually started.
        _curLevelEvent = BaseRefDataSingleton<RefLevelRandomizerList, LevelRandomizerData>.Instance.GetByChapter(_curLevelDt.Chapter);
        GameModeManager.Instance.StartCoroutine(EnterLevel(_loadLevelId));
    }

    /// <summary>
    /// Ends one level. The finished scene name is kept for EnterLevel to unload, the index and id
    /// move up by one, and the next level is sought in the same chapter at the new index; after
    /// level 3, level 4 is sought. If it is found, the player may heal, the mission-complete
    /// passives fire, UI raycasts are turned off and EnterLevel loads it. If not, the chapter is
    /// complete.
    /// </summary>
    public override void MissionEnd()
    {
        base.MissionEnd();
        _modeState = ModeState.MissionEnd;

        LevelData ld = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(_loadLevelId);
        if (ld!= null)
        { 
            oldSceneName = ld.ResName;
        }
        // Leaving the guide level (id 0) completes the guide, so the next load reports it finished.
        if (_loadLevelId == 0)
        {
            GameDataManager.HandGuideLevel = 5;
        }
        
        (PlayerCtrl.LocalPlayerInstance.SkillComponent as SkillComponent_Normal).Around_Outside.ActiveFx(false); 
        (PlayerCtrl.LocalPlayerInstance.SkillComponent as SkillComponent_Normal).Around_Inside.ActiveFx(false);

        _loadlevel++;
        _loadLevelId++;
            
        GameModeManager.Instance.UIFightBase.EventStaus.UpdateOnLevelCompleted();
        
        LevelData nextLevel = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(_curLevelDt.Chapter,_loadlevel);
        if (nextLevel == null)//本章完成
        {
            // The result panel opens after 2000 ms on a mode timer, while the unlock and the
            // reports below run at once.
            TimerSystem.Inst.AddModeTimer(2000, () =>
            {
                GameModeManager.Instance.UIFightBase.ResultPanel.OnOpen();  
            }, true);
            // Unlocks level 1 of the next chapter unless CurrentLevel is already at LastLevel or
            // there is no next chapter. Max keeps progress from moving backwards when an earlier
            // chapter is replayed.
            if (GameDataManager.CurrentLevel < BaseRefDataSingleton<RefLevelList, LevelData>.Instance.LastLevel && BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(_curLevelDt.Chapter + 1, 1) != null)
            {
                nextLevel = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(_curLevelDt.Chapter+1, 1);
                GameDataManager.CurrentLevel = Mathf.Max(GameDataManager.CurrentLevel, nextLevel.Id);
            }
            else
            {
                // Reached when CurrentLevel is already at LastLevel or when no next chapter
                // exists.
                GameDataManager.GameClear = true;
            }
            EventReportManager.Ins.Report(ReportType.Data_LevelCompleted, ld.Chapter);
            // The day number is the stored login count plus one, and completions are reported per
            // day for days 1 to 7 only. LoginDays 2 reports "LevelCompleted_Day3", while LoginDays
            // 7 gives day 8 and reports nothing.
            int day = PlayerPrefs.GetInt("LoginDays") + 1;
            if (day <= 7)
            {
                EventReportManager.Ins.ReportTapDB("LevelCompleted_Day"+day, new KeyValuePair<string, object>("param", ld.Chapter));
            }
            MgrMusic.Instance.PlaySound(Vector3.zero,"Effect_Combat_Victory");

            return;  
        }
        //任务结束如果有回血天赋，按血上限比例回复
        if (PlayerCtrl.LocalPlayerInstance.TotalAddition.Add.MissionCompleteRecoverHpPer>0)
        {
            CharacterBaseCtrl player = PlayerCtrl.LocalPlayerInstance;
            // The heal is the given percent of the player's max health, computed with the player
            // as source and target and rounded to the nearest integer. A pooled effect is attached
            // to the player's effect transform, at the player's ground position and the effect
            // transform's height.
            int value = Mathf.RoundToInt(FightTools.GetDamage(DamageType.SelfMaxHpPercent, player,
                player, player.TotalAddition.Add.MissionCompleteRecoverHpPer));
            GameObject go = GamePool.instance.GetGO("Rune_baoqi", true, GamePool.PoolType.Effect);
            go.transform.SetParent(player.TranFx);
            go.transform.position = new Vector3(player.SelfTrans.position.x, player.TranFx.position.y, player.SelfTrans.position.z);
            PlayerCtrl.LocalPlayerInstance.Base_AddBlood(value);
        }

       
        //触发任务结束被动
        PlayerCtrl.LocalPlayerInstance.Notify.broadcast(UtilEvent.OnPassive_Mission_Finish, ConditionType.MissionComplete, new PassiveItemParam(new []{PlayerCtrl.LocalPlayerInstance.OwnerID},PlayerCtrl.LocalPlayerInstance.OwnerID,
            PlayerCtrl.LocalPlayerInstance.SelfTrans.position + Vector3.up));
        // UI raycasts on the fight canvas stay off during the transition. EnterLevel turns them
        // back on after the new level is set up.
        GameModeManager.Instance.UIFightBase.transform.parent.GetComponent<GraphicRaycaster>().enabled = false;
        GameModeManager.Instance.StartCoroutine(EnterLevel(nextLevel.Id)); 
    }

    protected override void AddNotify()
    {
        base.AddNotify();
        // Each handler returns early once the mode state is End.
        _notify.add<string>(RoomProtocal.UpdatePlayer_Died, PlayerDie);
        _notify.add<Vector3,int>(RoomProtocal.UpdateMonster_Died, MonsterDie);
    }

    /// <summary>
    /// Handles any player's death. For the local player, effects run at once and the outcome waits
    /// 1000 ms on a mode timer: a remaining revive opens the revive panel and uses it up. Otherwise
    /// the game ends, the result panel opens, all buffs are cleared and both reborn conditions are
    /// reported as false. Deaths of other players go to the current sub-mission.
    /// </summary>
    protected override void PlayerDie(string playerId)
    {
        if(_modeState == ModeState.End)//关卡结束,防止多次调用
        {
            return;
        }
        if (playerId == GameDataManager.PlayerID)
        {
            MgrMusic.Instance.SoundAllPause();
            MgrMusic.Instance.SoundPlayShot("201_Death");
            PlayerCtrl.LocalPlayerInstance.Notify.broadcast(UtilEvent.OnDie,true);
            (PlayerCtrl.LocalPlayerInstance.SkillComponent as SkillComponent_Normal).Around_Outside.ActiveFx(false); 
            (PlayerCtrl.LocalPlayerInstance.SkillComponent as SkillComponent_Normal).Around_Inside.ActiveFx(false);
            GameDataManager.DieWaitForAds = 1;
            TimerSystem.Inst.AddModeTimer(1000, ()=>{
                if(ReviveCount > 0)
                {
                    GameModeManager.Instance.UIFightBase.RevivePanel.OnOpen();
                    ReviveCount -= 1;
                }
                else
                {
                    GameOver();
                    MgrMusic.Instance.PlaySound(Vector3.zero,"Effect_Combat_Result");
                    GameModeManager.Instance.UIFightBase.ResultPanel.OnOpen();

                    PlayerCtrl.LocalPlayerInstance.BuffManager.RemoveAllBuff();
                    PlayerCtrl.LocalPlayerInstance.Notify.broadcast(UtilEvent.OnPassive_Player_Reborn,
                        ConditionType.Reborn, false);
                    PlayerCtrl.LocalPlayerInstance.Notify.broadcast(UtilEvent.OnPassive_Player_Reborn,
                        ConditionType.RebornOnce, false);
                } 
            });
        }
        else
        {
            GameModeManager.Instance.CurMission.CurSubMission.PlayerDie(playerId);
        }
    }

    private void MonsterDie(Vector3 pos, int gold)
    {
        if (_modeState == ModeState.End)//已经结束
        {
            return;
        }

        // The gold multiplier is 1 plus the GoldPer bonus plus one for each stack of the AddGold
        // buff. For example, 10 gold with GoldPer 0.2 and 2 stacks gives 10 × 3.2 = 32; with no
        // buff it gives 10 × 1.2 = 12.
        float total = 1 + PlayerCtrl.LocalPlayerInstance.TotalAddition.Add.GoldPer;
        BuffBase buff = PlayerCtrl.LocalPlayerInstance.BuffManager.GetBuff(SkillEffectType.AddGold);
        if (buff != null)
        {
            total += buff.CurSuperpositionCount;
        }

        // Rounded to the nearest integer after scaling, so fractions of gold are not kept.
        gold = Mathf.RoundToInt(gold * total);
        addGold(pos, gold);
    }

    /// <summary>
    /// Adds the amount to the result panel total and passes the position and amount to the current
    /// sub-mission. Callers of this public method skip the multiplier applied in MonsterDie.
    /// </summary>
    public void addGold(Vector3 pos, int gold)
    {
        GameModeManager.Instance.UIFightBase.ResultPanel.AddGold(gold);
        GameModeManager.Instance.CurMission.CurSubMission.MonsterDie(pos, gold);
    }

    /// <summary>
    /// Clears the mode timer list, then waits 1000 ms on a plain AddTimer timer. It then stores
    /// _gameTimeF as the new best when it beats the old value read beforehand, and hands control to
    /// the launch manager. A stored "95" and 120.7 seconds played store "120".
    /// </summary>
    public override void GameOver()
    {
        base.GameOver();
        TimerSystem.Inst.RemoveAllModeList();
        int lastScore = ValueParseTool.ToInt(GameDataManager.PlayerAliveTimeMax);
        TimerSystem.Inst.AddTimer(1000, () =>
        {
            if (lastScore < _gameTimeF)
            {
                GameDataManager.PlayerAliveTimeMax = ((int)_gameTimeF).ToString();
            }

            LaunchManager.instance.SetGameOverDelegate();
        });
    }

    /// <summary>
    /// AssetBundle.Unload(true) also destroys objects loaded from the bundle. It runs before the
    /// base cleanup.
    /// </summary>
    public override void ExitGame()
    {
        if (_sceneAb != null)
        {
            _sceneAb.Unload(true);
        }
        base.ExitGame();
    }

    /// <summary>
    /// Ignores nowTime and adds the current frame's Time.deltaTime once per call, only while
    /// missions run, so the gaps between levels are not counted.
    /// </summary>
    public override void GameCountDownEverySec(int nowTime)
    {
        if (_modeState == ModeState.MissionStart)
        {
            _gameTimeF += Time.deltaTime;
        }
    }

    /// <summary>
    /// Loads the level with table id id. A missing entry logs an error and stops before any loading
    /// screen or scene change. Otherwise _loadlevel takes the entry's Level, and the loading screen
    /// fades in over 0.3 s when HandGuideLevel is 5 or the level is past 1. The previous scene is
    /// unloaded and awaited, unused assets are freed, and the new scene is loaded additively and
    /// awaited before its MissionManager is looked up. The fade-out takes 0.5 s and runs only past
    /// level 1.
    /// </summary>
    private IEnumerator EnterLevel(int id)
    {
        LevelData data = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(id);
        if (data == null)
        {
            Debug.LogErrorFormat("关卡数据不存在,id:{0}", id);
            yield break;
        }
        _loadlevel = data.Level;
        // Uses _loadLevelId, which MissionEnd has already raised.
        GameModeManager.Instance.UIFightBase.ResultPanel.SetCurrentData(_loadLevelId);

        GameCamera.instance.transform.position = new Vector3(-62.9552f, 35.12973f, -20.15759f);

        string mapName = data.ResName;

        if (GameDataManager.HandGuideLevel == 5 || (_loadlevel != 0 && _loadlevel != 1))
        {
            LoadingCanvas.Instance.OpenLoading();
            float time = 0;
            do
            {
                time += Time.deltaTime;
                // Alpha reaches at least 1 on the first frame at or past 0.3 s and is then set to
                // exactly 1.
                LoadingCanvas.Instance.SetLoadingAlpha(time / 0.3f);
                yield return new WaitForEndOfFrame();
            } while (time < 0.3f);

            LoadingCanvas.Instance.SetLoadingAlpha(1);
        }

        if (!string.IsNullOrEmpty(oldSceneName))
        {
            // The old scene is fully unloaded before the new one loads. Its name is then cleared
            // so a later call does not unload it again.
            yield return SceneManager.UnloadSceneAsync(oldSceneName);
            oldSceneName = "";

            // 防止悬空物体残留
            if (SubMission_Boss.Chest != null)
            {
                // Hides the boss chest's chest_1 child so it does not stay visible once its level
                // scene is gone.
                SubMission_Boss.Chest.transform.Find("chest_1").gameObject.SetActive(false);
            }
        }
        // Frees assets of the unloaded scene that nothing references any more.
        Resources.UnloadUnusedAssets();

        yield return SceneManager.LoadSceneAsync(mapName, LoadSceneMode.Additive);

        // The guide finishes here once. MissionEnd set 5 on leaving level 0, and this moves it to
        // 6 and reports completion, so later loads skip this step.
        if (GameDataManager.HandGuideLevel == 5)
        {
            GameDataManager.HandGuideLevel = 6;
            GuideOver();
        }
        
        // Requires an active object named MissionManager in the loaded scene. Init gets the table
        // id and the level index.
        GameModeManager.Instance.CurMission = GameObject.Find("MissionManager").GetComponent<MissionManager>();
        GameModeManager.Instance.CurMission.Init(id, _loadlevel);

        if (_loadlevel != 1)
        {
            float time = 0;
            do
            {
                time += Time.deltaTime;
                LoadingCanvas.Instance.SetLoadingAlpha(1 - time / 0.5f);
                yield return new WaitForEndOfFrame();
            } while (time < 0.5f);
        }

        LoadingCanvas.Instance.HideLoading();
        // Restores the UI raycasts that MissionEnd turned off.
        GameModeManager.Instance.UIFightBase.transform.parent.GetComponent<GraphicRaycaster>().enabled = true;
        WndGameConsole.Instance.SetLevelText(data.Id);        
    }

    public void GuideOver()
    {
        EventReportManager.Ins.Report(ReportType.Init_TutorialFinish, "Game");
    }

    /// <summary>
    /// Writes eventId only when randomizer data exists for the chapter. Returns true when the
    /// randomizer gives a positive id for the level's chapter and level, so 0 or a negative id
    /// means no event.
    /// </summary>
    public bool TriggerGameEvent(LevelData level, ref int eventId)
    {
        if (_curLevelEvent == null)
        {
            return false;
        }

        eventId = _curLevelEvent.GetEventId(level.Chapter, level.Level);
        return eventId > 0;
    }
    
}
