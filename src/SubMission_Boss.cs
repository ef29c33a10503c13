/*
 * Runs a boss stage. Init picks the boss id and the position. SubMissionStart slides the local
 * player to a point 10 units along negative x, shows a warning, and a "warning" timer then calls
 * SpawnBoss. SpawnBoss creates the boss paused and invincible for the length of its current
 * animator state, and a "boss" timer later unpauses it, shows the HP bar and gives back player
 * input. The bar is a static HpBarCtrl shared by every instance and fed by the
 * EVENT_UNPACK_BOSS_DAMAGE notification, registered on start and released on end. Once the boss
 * exists and the local team has no enemies left, SubMissionEnd builds the reward list, fills a
 * pooled chest and closes the stage.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Pathfinding;

public class SubMission_Boss : SubMission
{
    public int BossId = 0;
    public Transform SafePoint;
    public int EggId = 2101;
    public float CreateEggAfterBoss = 3f;
    public Transform EggPoint;
    /// <summary>
    /// Set by SubMissionEnd to the chest taken from the pool; being static, it holds the most
    /// recent chest of any instance.
    /// </summary>
    public static GameObject Chest;
    /// <summary>
    /// Created by SpawnBoss; the intro timer callback checks it for null before unpausing it.
    /// </summary>
    protected CharacterBaseCtrl Boss;
    protected string OwnerID;
    /// <summary>
    /// Computed in SubMissionStart from the mission position; both the player tween and the boss
    /// facing use it.
    /// </summary>
    protected Vector3 _safePoint;
    /// <summary>
    /// Length of the boss's layer-0 animator state, read before "show" plays; it sets both the
    /// "boss" timer and the invincibility time.
    /// </summary>
    float _bossAnimTime = 0f;
    /// <summary>
    /// Becomes true in SpawnBoss; until then PlayerDie ignores deaths, so the stage cannot end
    /// during the warning.
    /// </summary>
    bool _haveSpawnBoss = false;
    /// <summary>
    /// Gold for the result panel and the chest, taken from the boss's max health at spawn.
    /// </summary>
    int _addGold = 0;
    /// <summary>
    /// Static, so one bar object is instantiated and then reused by later boss stages;
    /// SubMissionEnd clears it but does not destroy it.
    /// </summary>
    public static HpBarCtrl bossBar;   //boss血条
    /// <summary>
    /// Maximum handed to the bar: the summed sub-monster HP for a combined boss, otherwise the
    /// boss's own max health.
    /// </summary>
    int _bossMaxHp;

    List<SubMonsData> subMonsterList = new List<SubMonsData>()
    {
        new SubMonsData(){ BelongBossID = 33, MonsID = 34 },
        new SubMonsData(){ BelongBossID = 33, MonsID = 35 },
        new SubMonsData(){ BelongBossID = 33, MonsID = 36 },
    };

    /// <summary>
    /// 初始化stage
    /// </summary>
    /// <param name="bossId">boss的</param>
    /// <param name="pos">boss的生成位置</param>
    public void Init(int bossId, Vector3 pos, string monsterIds, float maxRange, string spawnTime)
    {
        BossId = bossId;
        // An id of 0 means pick a random boss from the monster table; a nonzero id is passed to
        // SetExcludeModel instead.
        if (BossId == 0)
        {
            BossId = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.GetRandomBoss().ID;
        }
        else
        {
            BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.SetExcludeModel(BossId);
        }

        transform.position = pos;

        SetBasicConfig(monsterIds, maxRange, spawnTime);
    }
    public override void SubMissionStart()
    {
        // Cleared before base.SubMissionStart; this class shows its own warning right after.
        ShowWarnning = false;
        base.SubMissionStart();
        // Must be set before ShowWarningUI, which tweens the player to it; a mission at (30,0,5)
        // gives (20,0,5).
        _safePoint = transform.position - Vector3.right * 10;

        ShowWarningUI();

        // Registered here; SubMissionEnd releases the same handler.
        GameModeManager.Instance.GameMode.Notify.add<int>(MyNotify.Type.EVENT_UNPACK_BOSS_DAMAGE, SetBossHp);
    }
    /// <summary>
    /// Blocks player input and slides the player to _safePoint over moveTm seconds. After warningTm
    /// seconds it calls SpawnBoss through the timer named "warning", which OnDestroy removes.
    /// </summary>
    protected override void ShowWarningUI(float warningTm = 1.5f, float moveTm = 1f)
    {
        BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.ShowWarning(true, "");
        MgrMusic.Instance.PlaySound(Vector3.zero, "Effect_Combat_Warning", 1f, MgrMusic.SoundType.Sound2D, 1);
        if (PlayerButtonEventReg.instance != null)
            PlayerButtonEventReg.instance.SetActive(false);
        PlayerCtrl.LocalPlayerInstance.transform.DOMove(_safePoint, moveTm);
        Timer.AddTimer(warningTm, "warning").OnCompleted(SpawnBoss);
    }
    /// <summary>
    /// 召唤stage的boss
    /// </summary>
    protected void SpawnBoss()
    {
        // Skips spawning if the local player or the console window is gone by the time the warning
        // timer fires.
        if (PlayerCtrl.LocalPlayerInstance == null || BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.mono == null) return;
        BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.ShowWarning(false, "");
        var data = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(BossId);
        Vector3 pos = CommonFunction.GetGroundPoint(GetSpawnPoint());
        // The boss stands on the ground below the mission position and is turned about y toward
        // _safePoint, where the player was sent.
        Boss = RoomDataManager.instance.CreateMonster(data, pos, new Vector3(0, CommonFunction.GetAngle_360(pos,_safePoint), 0), 0, true);
        // ************ 关卡boss加上暂停组件
        Boss.AiComponent.Pause = true;
        // Gold is one per 2000 max health, rounded up, with a minimum of 1: 4500 gives ceil(2.25)
        // = 3, and 0 still gives 1.
        _addGold = Mathf.Max(1, Mathf.CeilToInt(Boss.MaxHealth * 1f / 2000));
        OwnerID = Boss.OwnerID;
        // Read before Play("show"), so this is the length of whatever state layer 0 is in when the
        // boss is created.
        _bossAnimTime = Boss.Animator.GetCurrentAnimatorStateInfo(0).length;
        Boss.Animator.Play("show", 0, 0);
        _haveSpawnBoss = true;
        //动作时间结束
        Timer.AddTimer(_bossAnimTime, "boss").OnCompleted(() => {
            //boss和玩家可以动起来
            if (Boss != null)
            {
                Boss.AiComponent.Pause = false;
                ActiveHp(true);
            }
            if (PlayerButtonEventReg.instance != null)
                PlayerButtonEventReg.instance.SetActive(true);
        });

        // An Invincible effect on the boss itself (Atker target) that lasts _bossAnimTime, the
        // same span as the paused intro.
        SkillEffect skillEffect = new SkillEffect
        {
            skillId = BossId + "_" + 5,
            buffTarget = SkillEffect.BuffTargetType.Atker,
            effectType = SkillEffectType.Invincible,
            effectInterval = -1,
            effectTime = _bossAnimTime,
            buffProbability = 100,
            SuperpositionMax = 1,
        };
        // The buff key is the boss id joined to the numeric value of Invincible.
        Boss.RPC_BuffAdd(BossId + "_" + (int)(skillEffect.effectType),skillEffect);

        //血条初始化
        if (Boss.characterType == CharacterType.Boss)
        {
            // Only the first boss of any instance instantiates the bar from the Canvas_BossHP
            // resource; later bosses reuse it.
            if (bossBar == null)
            {
                bossBar = GameObject.Instantiate(Resources.Load<GameObject>("Canvas_BossHP")).GetComponent<HpBarCtrl>();
                bossBar.transform.localPosition = Vector3.zero;
                bossBar.transform.localScale = Vector3.one;
            }

            if (BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.isCombineBoss(Boss.ppData.MonsterId))
            {
                _bossMaxHp = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.GetSubHpTotal(Boss.ppData.MonsterId);
            }
            else
            {
                _bossMaxHp = Boss.MaxHealth;
            }

            bossBar.Init(Boss.ppData.MonsterId, _bossMaxHp);
        }

        // Keeps the bar hidden until the "boss" timer turns it back on.
        ActiveHp(false);
    }

    /// <summary>
    /// Handler for EVENT_UNPACK_BOSS_DAMAGE; writes the received value straight to the shared bar.
    /// </summary>
    void SetBossHp(int hp)
    {
        bossBar.SetValue(hp);
    }
    public override Vector3 GetSpawnPoint()
    {
        return transform.position;
    }
    /// <summary>
    /// Calls base first, and can end the stage only after the boss has spawned.
    /// </summary>
    public override void PlayerDie(string playerId)
    {
        base.PlayerDie(playerId);
        //boss已生成
        if (!_haveSpawnBoss)
        {
            return;
        }

        //其他玩家
        var character = RoomDataManager.instance.GetPlayerCtrl(playerId);
        // Only the death of another player's character on a different side counts. The stage ends
        // once the local team has no living enemy left (the one that died no longer counts).
        if (character != null && character != PlayerCtrl.LocalPlayerInstance && character.SideID != PlayerCtrl.LocalPlayerInstance.SideID)
        {
            if (RoomDataManager.instance.GetEnemiesByTeamID(PlayerCtrl.LocalPlayerInstance.ppData.TeamID).Count <= 0)
            {
                SubMissionEnd();
            }
        }
    }
    /// <summary>
    /// Removes the "boss", "egg" and "warning" timers so SpawnBoss and the intro callback are not
    /// run after destruction.
    /// </summary>
    void OnDestroy()
    {
        DestroyTimer();
        Timer.DelTimer("warning");
    }

    /// <summary>
    /// Reward ids come from the level table. Each reward's RewardParam, parsed to int, becomes an
    /// item id in the chest list.
    /// </summary>
    public override void SubMissionEnd()
    {
        //通关关卡生成奖励
        var rewardIds = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.GetReward(GameModeManager.Instance.CurMission.LevelId);
        GameModeManager.Instance.UIFightBase.ResultPanel.AddExpAndReward(GameModeManager.Instance.CurMission.LevelDt.Exp, rewardIds);

        List<int> ids = new List<int> ();
        for(int i = 0;i<rewardIds.Count;i++)
        {
            var rewardData = BaseRefDataSingleton<RefRewardList, RewardData>.Instance.Get(rewardIds[i]);
            ids.Add(ValueParseTool.ToInt(rewardData.RewardParam));
        }

        LevelData ld = BaseRefDataSingleton<RefLevelList, LevelData>.Instance.Get(GameModeManager.Instance.CurMission.LevelId);
        if (ld != null)
        {
            //从提升珠/加速珠/随机砖块中随机掉落一种
            int mat = RandomTool.Range(3001, 3006);
            // Chapter 2 and Level 3 give 18 × a random 0.75–1, so about 14 to 18. matCount only
            // goes to the result panel; the chest list gets a fixed 25 entries of mat.
            int matCount = Mathf.RoundToInt((ld.Chapter + 4) * ld.Level * RandomTool.Range(0.75f, 1f));
            if(matCount > 0)
            {
                GameModeManager.Instance.UIFightBase.ResultPanel.AddMats(string.Format("{0}_{1}", mat, matCount));
                int count = 25;//掉落个数
                for (int i = 0; i < count; i++)
                {
                    ids.Add(mat);
                }
            }
        }

        //增加随机点金手
        {
            // 100 more entries with the value 1 are appended to the chest list.
            int count = 100;//掉落个数
            for (int i = 0; i < count; i++)
            {
                ids.Add(1);
            }
        }

        // The same _addGold goes to both the result panel and the chest.
        GameModeManager.Instance.UIFightBase.ResultPanel.AddGold(_addGold);
        Chest = GamePool.instance.GetGO("Chest2020", true, GamePool.PoolType.Model);
        Chest.GetComponent<ChestLogic>().Init(GetSpawnPoint(), ids, _addGold);
        // The bar is cleared and the damage handler released before base.SubMissionEnd; the
        // remaining timers are dropped after it.
        if (bossBar != null)
        {
            bossBar.Clear();
        }
        GameModeManager.Instance.GameMode.Notify.release<int>(MyNotify.Type.EVENT_UNPACK_BOSS_DAMAGE, SetBossHp);
        base.SubMissionEnd();
        DestroyTimer();
    }
    void DestroyTimer()
    {
        Timer.DelTimer("boss");
        Timer.DelTimer("egg");
    }

  
    /// <summary>
    /// Shows or hides the shared bar; with no bar nothing happens.
    /// </summary>
    public void ActiveHp(bool active)
    {
        if (bossBar!=null)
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
