/*
 * Runs the endless game mode. Init sets one revive, registers the death handlers and starts the
 * game at once. GameStart creates the local player, applies saved progress when
 * MgrNewMain.GameProgressData exists, builds the hidden NineSkillsPanel and starts the EnterLevel
 * coroutine. EnterLevel loads the "Endless" scene additively behind a fading loading screen and
 * hands the level to that scene's MissionManager. Each MissionEnd unloads the scene, advances
 * _loadlevel and _loadLevelId together and enters again, until the chapter of _curLevelDt has no
 * level at the new index. A local player death spends ReviveCount or ends the game through
 * GameOver, which records the best survival time.
 */
using System.Collections;
using System.Collections.Generic;
using CSProtocal;
using CustomSystem;
using Launch.ChannelSDK;
using SkillTrigger;
using TrackingSys;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameModeEndless : GameModeBasic
{
    /// <summary>
    /// Level index within the chapter, looked up as (_curLevelDt.Chapter, _loadlevel). It starts at
    /// 1 and MissionEnd raises it by one before EnterLevel runs, so EnterLevel sees 2 on the second
    /// level.
    /// </summary>
    private int _loadlevel = 1;
    
    private MissionConfigItem _missionConfig;
    /// <summary>
    /// Seconds of play summed by GameCountDownEverySec. GameOver compares its integer part with the
    /// stored best survival time.
    /// </summary>
    private float _gameTimeF;
    
    //当前关卡
    private LevelData _curLevelDt;
    
    
    //query next level
    private int _loadLevelId;

    /// <summary>
    /// Set in GameStart from the instantiated prefab's component. It is null if the prefab carries
    /// no NineSkillsPanel component.
    /// </summary>
    public NineSkillsPanel nineSkillsPanel;
    
    
    public int EndlessLevel;

    private GameObject goLevel;

    /// <summary>
    /// AddNotify registers the death handlers before DelayStart runs GameStart, so deaths during
    /// the first level already reach PlayerDie and MonsterDie.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // GameStart replaces this count with the saved one when progress data exists.
        ReviveCount = 1;//初始一次复活
        _playerIndex = 100;
        AddNotify();
        DelayStart();
    }

    //InitPlayer
    protected void InitPlayer()
    {
        // Builds the local player controller from fixed starting stats: speed 25, base radius 1.5,
        // model radius 0.5, base health, and zero score and passive points. It turns on auto-skill
        // AI and joystick input, then leaves the object inactive here.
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
        // Starts immediately with no data, so GameStart receives null and passes it on to the base
        // class.
        GameStart(null);  
    }

    protected override void GameStart(object[] data)
    {
        base.GameStart(data);
        // Survival time restarts at zero on every GameStart, while the best value is kept in
        // GameDataManager.PlayerAliveTimeMax.
        _gameTimeF = 0;
        _modeState = ModeState.Start;
        NotifyModeState();
        // The player must exist before the saved progress below is applied to
        // PlayerCtrl.LocalPlayerInstance.
        InitPlayer();

        if (MgrNewMain.GameProgressData != null)
        {
            ReviveCount = MgrNewMain.GameProgressData.ReviveCount;
            PlayerCtrl.LocalPlayerInstance.ResumeOfflineData(MgrNewMain.GameProgressData,RoomType.BlateEndless);
        }

        // The nine-skills panel is created once per game and parented to the UI root. Its local
        // scale and position are reset so it sits at the root's origin, and it stays hidden.
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("NineSkillsPanel"));
        if (go != null)
        {
            go.transform.SetParent(GameModeManager.Instance.UIRoot);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            nineSkillsPanel = go.GetComponent<NineSkillsPanel>();
            go.SetActive(false);
        }
        else
        {
            Debug.LogError("NineSkillsPanel配置出错");
        }
        
        if (MgrNewMain.GameProgressData != null)
        {
            WndGameConsole.Instance.SetEndlessLevelText(MgrNewMain.GameProgressData.LevelId);
        }
        else
        {
            // Without saved progress, the label shows the first level of the block of ten that
            // holds the highest endless level reached, using integer division. Highest 27 gives
            // (26 / 10) * 10 + 1 = 21, highest 10 gives 1, and 0 gives 1 because C# division
            // truncates toward zero.
            WndGameConsole.Instance.SetEndlessLevelText((GameDataManager.EndlessHighestLevel - 1) / 10 * 10 + 1);
        }
        // _curLevelDt fixes the chapter that MissionEnd searches for every later level.
        _curLevelDt = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(_loadLevelId);
        GameModeManager.Instance.StartCoroutine(EnterLevel(_loadLevelId));
    }

    /// <summary>
    /// Closes one level, then either opens the final result or loads the next level. Rewards of the
    /// finished level are added before the counters move. The next-level lookup uses the new
    /// _loadlevel, so after finishing index 3 it seeks index 4 of the same chapter. A missing entry
    /// ends the run with a victory sound and no further EnterLevel.
    /// </summary>
    public override void MissionEnd()
    {
        base.MissionEnd();
        _modeState = ModeState.MissionEnd;
        LevelData ld = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(_loadLevelId);
        if (ld != null)
        {
            // The scene is unloaded only when the finished level's data exists. EnterLevel then
            // loads a new copy of "Endless" additively.
            SceneManager.UnloadSceneAsync("Endless");   
            List<int> rewards = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.GetReward(_loadLevelId);
            GameModeManager.Instance.UIFightBase.ResultPanel.AddExpAndReward(ld.Exp,rewards);
        }
        
        (PlayerCtrl.LocalPlayerInstance.SkillComponent as SkillComponent_Normal).Around_Outside.ActiveFx(false); 
        (PlayerCtrl.LocalPlayerInstance.SkillComponent as SkillComponent_Normal).Around_Inside.ActiveFx(false);

        _loadlevel++;
        _loadLevelId++; 

        LevelData nextLevel = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(_curLevelDt.Chapter,_loadlevel);
        if (nextLevel == null)
        {
            GameModeManager.Instance.UIFightBase.EndlessResultPanel.OnOpen();
            MgrMusic.Instance.PlaySound(Vector3.zero,"Effect_Combat_Victory"); 
            return;
        }
        //任务结束如果有回血天赋，按血上限比例回复
        if (PlayerCtrl.LocalPlayerInstance.TotalAddition.Add.MissionCompleteRecoverHpPer>0)
        {
            // Healing is the given percent of the player's own max health, computed through the
            // damage formula with the player as both source and target. It is rounded up, so any
            // positive result heals at least 1.
            int value = Mathf.CeilToInt(FightTools.GetDamage(DamageType.SelfMaxHpPercent, PlayerCtrl.LocalPlayerInstance,
                PlayerCtrl.LocalPlayerInstance, PlayerCtrl.LocalPlayerInstance.TotalAddition.Add.MissionCompleteRecoverHpPer));
            PlayerCtrl.LocalPlayerInstance.Base_AddBlood(value);
        }

        //触发任务结束被动
        PlayerCtrl.LocalPlayerInstance.Notify.broadcast(UtilEvent.OnPassive_Mission_Finish,
            ConditionType.MissionComplete,
            new PassiveItemParam(new[] {PlayerCtrl.LocalPlayerInstance.OwnerID}, PlayerCtrl.LocalPlayerInstance.OwnerID,
                PlayerCtrl.LocalPlayerInstance.SelfTrans.position + Vector3.up));
        // The result panel is pointed at the incremented _loadLevelId before the next level is
        // entered by its table id.
        GameModeManager.Instance.UIFightBase.ResultPanel.SetCurrentData(_loadLevelId); 
        GameModeManager.Instance.StartCoroutine(EnterLevel(nextLevel.Id));
    }

    protected override void AddNotify()
    {
        base.AddNotify();
        // Both handlers stay registered on _notify, and each returns early once the mode state is
        // End.
        _notify.add<string>(RoomProtocal.UpdatePlayer_Died, PlayerDie);
        _notify.add<Vector3,int>(RoomProtocal.UpdateMonster_Died, MonsterDie);
    }

    /// <summary>
    /// Handles any player's death. For the local player the death sound, OnDie and aura shutdown
    /// run at once, and the outcome waits 1000 ms on a mode timer. With ReviveCount 1, the revive
    /// panel opens and the count drops to 0. The next death then ends the game, opens the endless
    /// result panel, clears all buffs and reports both reborn conditions as false. Deaths of other
    /// players go to the current sub-mission.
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
                    GameModeManager.Instance.UIFightBase.EndlessResultPanel.OnOpen();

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
    }

    /// <summary>
    /// Clears the mode timer list, then waits 1000 ms on a plain AddTimer timer. It then stores
    /// _gameTimeF as the new best when it beats the old one, and hands control to the launch
    /// manager. For example, a stored "95" and 120.7 seconds played store "120".
    /// </summary>
    public override void GameOver()
    {
        base.GameOver();
        TimerSystem.Inst.RemoveAllModeList();
        // The old best is read before the delay, so the comparison uses the value from the moment
        // of game over.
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
    /// Ignores nowTime and adds the current frame's Time.deltaTime once per call.
    /// </summary>
    public override void GameCountDownEverySec(int nowTime)
    {
        if (_modeState == ModeState.MissionStart)
        {
            // Time is added only while the waves run, so the MissionEnd gap between levels is not
            // counted.
            _gameTimeF += Time.deltaTime;
        }
    }
    /// <summary>
    /// Coroutine run on GameModeManager that moves the camera to a fixed start point, starts the
    /// additive load of "Endless" and covers the load with the loading screen. The scene load
    /// begins before the fade, so the two run together. The fade-in shows when HandGuideLevel is 5
    /// or the level index is past 1, but the fade-out runs only past level 1, so the first level
    /// appears without a fade-out.
    /// </summary>
    private IEnumerator EnterLevel(int id)
    {
        GameCamera.instance.transform.position = new Vector3(-62.9552f, 35.12973f, -20.15759f);
        var sceneLoad = SceneManager.LoadSceneAsync("Endless", LoadSceneMode.Additive);
        if (GameDataManager.HandGuideLevel == 5 || (_loadlevel!=0 && _loadlevel!=1))
        {
            LoadingCanvas.Instance.OpenLoading();
            float time = 0;
            do
            {
                time += Time.deltaTime;
                // Alpha rises from 0 to at least 1 over 0.5 s of frame time. The loop stops on the
                // first frame at or past 0.5 s, and alpha is then set to exactly 1.
                LoadingCanvas.Instance.SetLoadingAlpha(time / 0.5f);
                yield return new WaitForEndOfFrame();
            } while (time < 0.5f);

            LoadingCanvas.Instance.SetLoadingAlpha(1);
        }
        // Waits for the load so that the scene's MissionManager can be found.
        yield return sceneLoad;

        // GameObject.Find returns only active objects, so the loaded scene must hold an active
        // object named MissionManager. Init gets the table id and the level index.
        GameModeManager.Instance.CurMission = GameObject.Find("MissionManager").GetComponent<MissionManager>();
        GameModeManager.Instance.CurMission.Init(id,_loadlevel);

        if (_loadlevel!=1)
        {
            float time = 0; 
            do
            {
                time += Time.deltaTime;
                // Alpha falls from 1 to 0 or below over 0.5 s, then the loading screen is hidden.
                LoadingCanvas.Instance.SetLoadingAlpha(1 - time / 0.5f);
                yield return new WaitForEndOfFrame();
            } while (time < 0.5f);
        }
        LoadingCanvas.Instance.HideLoading(); 
    }

    protected override void LoadUI()
    {
        base.LoadUI();
    }
}
