/*
 * Drives campaign levels and their parts in the running game. BootAt sets the level to load,
 * boots, waits for the mission and takes a skill pick if one is offered. The tests then watch the
 * mission's sub-missions, the boss, the door and the fight camera. LevelPartsTests builds single
 * components in a fight and checks what each one sets up.
 */
using System.Collections.Generic;
using System.Linq;
using AI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    private static MissionManager Mission
    {
        // The current mission is replaced when the hero passes through the door, so re-read it
        // after every step.
        get { return GameModeManager.Instance.CurMission; }
    }

    private static PlayerCtrl Hero
    {
        get { return PlayerCtrl.LocalPlayerInstance; }
    }

    private void BootAt(int levelId)
    {
        // Written before Boot so that the boot reads it.
        GameDataManager.HandGuideLevel = 6;
        WndSelectLevel.Instance.CurrentLevel = levelId;
        Boot();
        // The RunUntil result is ignored: BootAt does not fail if no mission appears, and later
        // reads of Mission would then be null.
        Host.RunUntil(() => Mission != null, 100);
        Host.Run(60);
        GameObject pick = GameObject.Find("UIFight/UIFightBase/SkillPanel2/Option0");
        if (pick != null && pick.activeInHierarchy)
        {
            pick.GetComponent<Button>().onClick.Invoke();
        }
    }

    [Fact]
    public void ALevelRunsItsSubMissionsInOrderThenItsDoorLeadsOnOnce()
    {
        BootAt(1);
        List<System.Type> order = new List<System.Type>();
        int spawnedInFirst = 0;
        int leftAtFixedEnd = -1;
        SubMission_ClearFixedMonster fixedStep = null;
        RoomDataManager.instance.Notify.add<Vector3, int>(RoomProtocal.UpdateMonster_Died, (pos, gold) => { });

        Assert.True(Host.RunUntil(() =>
        {
            System.Type type = Mission.CurSubMission.GetType();
            // The ?? keeps the first clear-fixed step seen, even after the mission has moved past
            // it.
            fixedStep = fixedStep ?? Mission.CurSubMission as SubMission_ClearFixedMonster;
            // Sums the enemies' HP once, on the first frame after the clear-fixed step is no
            // longer current; the leftAtFixedEnd < 0 test stops it running again.
            if (fixedStep != null && fixedStep != Mission.CurSubMission && leftAtFixedEnd < 0)
            {
                leftAtFixedEnd = RoomDataManager.instance.GetEnemiesByTeamID(RoomDataManager.PlayerTeam).ConvertAll(m => m.Health).Sum();
            }
            // A type is appended only when it differs from the last one, so two consecutive steps
            // of the same type would appear as one entry.
            if (order.Count == 0 || order[order.Count - 1] != type)
            {
                order.Add(type);
            }
            // Counts enemies only while the first step is running, keeping the largest count seen.
            if (order.Count == 1)
            {
                // the Splitter's summons (its Extend, 53 and 54) are not the step's spawns
                spawnedInFirst = System.Math.Max(spawnedInFirst, RoomDataManager.instance.GetEnemiesByTeamID(RoomDataManager.PlayerTeam).FindAll(m => m.ppData.MonsterId != 53 && m.ppData.MonsterId != 54).Count);
            }
            // The loop ends when the door opens, after the last step.
            return Mission.Door.Open;
        }, 6000));

        Assert.Equal(new[] { typeof(SubMission_ClearAllMonster), typeof(SubMission_ClearFixedMonster), typeof(SubMission_ClearAllMonster) }, order);
        Assert.InRange(spawnedInFirst, 1, 3);
        // the clear-fixed step ends only once the living enemies' HP is down to its threshold
        Assert.InRange(leftAtFixedEnd, 0, fixedStep.EndTotalHp);
        Assert.True(WndGameConsole.Instance.gold > 0);
        // Passes if either the console's slider has moved or its level is above 1.
        Assert.True(WndGameConsole.Instance.mono.slider.value > 0 || WndGameConsole.Instance.Level > 1);

        Host.Run(40);
        GameObject pick = GameObject.Find("UIFight/UIFightBase/SkillPanel/Option0");
        if (pick != null && pick.activeInHierarchy)
        {
            pick.GetComponent<Button>().onClick.Invoke();
        }
        MissionManager first = Mission;
        // The hero is placed on the door twice, 10 frames apart; ending at level 2 shows the run
        // advanced exactly one level.
        Hero.SelfTrans.position = Mission.Door.transform.position;
        Host.Run(10);
        Hero.SelfTrans.position = Mission.Door.transform.position;
        Host.Run(10);
        Assert.NotSame(first, Mission);
        Assert.Equal(2, Mission.LevelId);
        // The first level's scene object is gone after the move.
        Assert.Null(GameObject.Find("Level1_1"));
    }

    [Fact]
    public void TheBossComesWithItsBarAndDropsAChestThenTheLotteryShows()
    {
        // Set before the boot; the lottery is checked for after the boss dies.
        GameDataManager.HasLottery = 1;
        BootAt(2);
        // Waits up to 900 frames for a Boss-type character among team 1's enemies.
        Assert.True(Host.RunUntil(() => RoomDataManager.instance.GetEnemiesByTeamID(1).Exists(m => m.characterType == CharacterType.Boss), 900));
        PlayerCtrl boss = RoomDataManager.instance.GetEnemiesByTeamID(1).Find(m => m.characterType == CharacterType.Boss);
        Host.Run(60);
        // After 60 frames the boss bar's maximum equals the boss's max health.
        Assert.Equal(boss.MaxHealth, SubMission_Boss.bossBar.MaxHp);
        int gold = GameModeManager.Instance.UIFightBase.ResultPanel.Gold;
        int hp = boss.Health;

        boss.OnDamage(100, Hero.OwnerID);
        // The bar's current HP follows damage at once.
        Assert.Equal(hp - 100, SubMission_Boss.bossBar.CurHp);
        // the boss's last minion dying leaves the boss fight running
        Monster(53, boss.SelfTrans.position + Vector3.right * 3);
        foreach (PlayerCtrl m in RoomDataManager.instance.GetEnemiesByTeamID(1).FindAll(m => m != boss))
        {
            m.OnDamage(m.Health, Hero.OwnerID);
        }
        // The boss step is still current after every minion is dead.
        Assert.IsType<SubMission_Boss>(Mission.CurSubMission);
        foreach (PlayerCtrl m in RoomDataManager.instance.GetEnemiesByTeamID(1))
        {
            m.OnDamage(m.Health, Hero.OwnerID);
        }
        Host.Run(90);

        Assert.True(SubMission_Boss.Chest.activeSelf);
        // The boss's death adds to the result panel's gold.
        Assert.True(GameModeManager.Instance.UIFightBase.ResultPanel.Gold > gold);
        Assert.NotNull(Object.FindObjectOfType<LotteryModel>());
        Assert.False(Mission.Door.Open);
    }

    [Fact]
    public void TheClockAndTheAdventureEndOnTheirRules()
    {
        // the adventure is the level's first step: its marker, touched at once, ends only it
        BootAt(3);
        Assert.IsType<SubMission_Adventure>(Mission.CurSubMission);
        AdventureModel model = Object.FindObjectOfType<AdventureModel>();
        Host.Run(20);
        // Moves the hero onto the adventure's marker.
        Hero.SelfTrans.position = model.transform.position;
        Host.Run(5);

        Assert.True(GameModeManager.Instance.UIFightBase.WndEvent.gameObject.activeSelf);
        Assert.IsType<SubMission_Clock>(Mission.CurSubMission);
        // The clock step must give way to a clear-all step within 400 frames.
        Assert.True(Host.RunUntil(() => Mission.CurSubMission is SubMission_ClearAllMonster, 400));
    }

    [Fact]
    public void ARangeWhoseOnlyRowWasJustChosenIsChosenAgain()
    {
        // Two fresh sub-missions on their own objects, with no level booted.
        SubMission_ClearAllMonster first = new GameObject("Mission1").AddComponent<SubMission_ClearAllMonster>();
        SubMission_ClearAllMonster second = new GameObject("Mission2").AddComponent<SubMission_ClearAllMonster>();

        // Both get the same arguments: the first takes the range's row, and the second must still
        // get a row rather than an empty set.
        first.Init("1_1", 10, "1|2");
        second.Init("1_1", 10, "1|2");

        Assert.True(second.TotalHp > 0);
        // Exactly one region, holding monster 1 or 21.
        Assert.Contains(Assert.Single(second.RegionIds).MonsterId, new[] { 1, 21 });
    }

    [Fact]
    public void MonstersComeToTheHeroAndUseTheirSkillsUnderTheirConditions()
    {
        PlayerCtrl hero = Fight();
        SceneManager.LoadSceneAsync("Level1_1");
        // The A* graph is scanned after the scene load so that the monster can path on it.
        AstarPath.active.Scan();
        PlayerCtrl monster = Monster(1, new Vector3(0, 0, 12));
        float start = SkillTools.XZMagnitude(monster.SelfTrans.position, hero.SelfTrans.position);
        Host.Run(60);

        // After 60 frames the monster is closer to the hero on the XZ plane and its skill
        // "20000021" is on cooldown.
        Assert.True(SkillTools.XZMagnitude(monster.SelfTrans.position, hero.SelfTrans.position) < start);
        Assert.True(monster.SkillComponent.InSkillCD("20000021"));
        Assert.True(monster.SkillComponent.HasInitPubCD);
    }

    [Fact]
    public void AiConditionsHoldTheSkillsBack()
    {
        PlayerCtrl hero = Fight();
        ConditionWaitMoment moment = new ConditionWaitMoment("0.5");
        // False on the first check; it becomes true after about 32 frames of checks and steps.
        Assert.False(moment.CheckCondition(hero));
        Host.Run(16);
        for (int i = 0; i < 16; i++)
        {
            moment.CheckCondition(hero);
            Host.Step();
        }
        Assert.True(moment.CheckCondition(hero));

        ConditionNotUsingSkill notUsing = new ConditionNotUsingSkill("");
        Assert.True(notUsing.CheckCondition(hero));
        ParseSkillTrigger(hero);
        // Starting a skill on the hero turns the not-using-skill condition false.
        Assert.False(notUsing.CheckCondition(hero));

        ConditionWaitPublicCD publicCd = new ConditionWaitPublicCD("1");
        Assert.True(publicCd.CheckCondition(hero));
        hero.SkillComponent.GoToPublicCD();
        // Entering the public cooldown turns the wait condition false.
        Assert.False(publicCd.CheckCondition(hero));

        PlayerCtrl king = Monster(33, new Vector3(0, 0, 6));
        ConditionSummonNumLimit limit = new ConditionSummonNumLimit("0|20000051");
        // A freshly spawned monster 33 passes the summon-limit condition built from "0|20000051".
        Assert.True(limit.CheckCondition(king));
    }

    private static void ParseSkillTrigger(PlayerCtrl hero)
    {
        SkillMain main = SkillTrigger.ParseSkillTxt.Instance.GetSkillMain(hero.OwnerID, "20000035");
        // Builds the hero's SkillMain for "20000035" from its config and starts it at a zero
        // target with owner id "0".
        main.Start(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
    }

    [Fact]
    public void TheCameraFollowsItsTargetAndShakes()
    {
        Fight();
        GameCamera camera = GameCamera.instance;
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(5, 0, 5);
        camera.SetTarget(target.transform);
        Host.Run(2);
        // The point at distance along the camera's forward must land within 0.01 of the target
        // after 2 frames.
        Vector3 look = camera.transform.position + camera.transform.forward * camera.distance;
        Assert.True(Vector3.Distance(look, target.transform.position) < 0.01f);

        camera.ShakeCamera(0.5f, 0.3f);
        Host.Run(3);
        // The shake child is offset 3 frames into the shake and back at zero 20 frames later.
        Assert.NotEqual(Vector3.zero, camera.shake_T.localPosition);
        Host.Run(20);
        Assert.Equal(Vector3.zero, camera.shake_T.localPosition);
    }
}

/// <summary>
/// Creates single pieces of a level in a bare fight, or with no fight at all, and checks the state
/// each piece sets up after a few frames.
/// </summary>
public class LevelPartsTests : GameTest
{
    [Fact]
    public void AstarCtrlGivesAMonsterItsBody()
    {
        Fight();
        // Both monsters are created directly with CreateMonster, so the collider and pathing parts
        // come from creation alone.
        PlayerCtrl zombie = RoomDataManager.instance.CreateMonster(RefMonsterList.Instance.Get(1), new Vector3(3, 0, 3), Vector3.zero);
        PlayerCtrl king = RoomDataManager.instance.CreateMonster(RefMonsterList.Instance.Get(33), new Vector3(-3, 0, 3), Vector3.zero);

        CapsuleCollider body = zombie.GetComponent<CapsuleCollider>();
        Assert.True(body.isTrigger);
        // The collider radius is 0.4 × BaseRadius for monster 1 and 0.8 × BaseRadius for monster
        // 33.
        Assert.Equal(zombie.ppData.BaseRadius * 0.4f, body.radius, 3);
        Assert.Equal(king.ppData.BaseRadius * 0.8f, king.GetComponent<CapsuleCollider>().radius, 3);
        Assert.True(zombie.GetComponent<Rigidbody>().isKinematic);
        Assert.NotNull(zombie.GetComponent<Pathfinding.Seeker>());
        // Creation lifts the monster to a height of 1.69.
        Assert.Equal(1.69f, zombie.SelfTrans.position.y, 2);
        Assert.NotNull(zombie.Hp);
        Assert.True(zombie.InitDown);
    }

    [Fact]
    public void AnEffectBouncesItsOwnerOffAWall()
    {
        PlayerCtrl hero = Fight();
        hero.MoveForward = Vector3.forward;
        GameObject wall = new GameObject("Wall");
        wall.tag = "Wall";
        wall.layer = LayerMask.NameToLayer("Wall");
        // A 10 × 4 × 1 box centred at z 2 has its front face at z 1.5, so the default 0.5-radius
        // trigger sphere at z 1.6 reaches back to z 1.1 and overlaps the wall.
        wall.transform.position = new Vector3(0, 1.7f, 2);
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 4, 1);
        GameObject fx = new GameObject("Fx");
        fx.transform.position = new Vector3(0, 1.7f, 1.6f);
        fx.AddComponent<SphereCollider>().isTrigger = true;
        fx.AddComponent<Rigidbody>().isKinematic = true;
        // fromPC makes the hero the effect's owner, and the owner is the one turned by the bounce.
        fx.AddComponent<EffectSystem>().fromPC = hero;

        Host.Run(2);

        // The hero, moving forward into the wall, must now face backward.
        Assert.True(Vector3.Distance(hero.MoveRotation * Vector3.forward, Vector3.back) < 0.01f);
    }

    [Fact]
    public void FollowPathLogicDrawsItsPiecesAfterTheirParents()
    {
        GameObject follow = new GameObject("Follow");
        GameObject piece = new GameObject("109_piece");
        GameObject logicGo = new GameObject("Path");
        piece.transform.SetParent(logicGo.transform);
        FollowPathLogic logic = logicGo.AddComponent<FollowPathLogic>();
        logic.Follow = follow.transform;
        // One item puts the piece at offset (0, 0, 1) from its parent with no rotation.
        logic.List = new System.Collections.Generic.List<FollowItem> { new FollowItem(piece.transform, logicGo.transform, new Vector3(0, 0, 1), Quaternion.identity) };

        Host.Run(30);

        // After 30 frames the piece is unparented and the logic object hangs under Follow.
        Assert.Null(piece.transform.parent);
        Assert.Same(follow.transform, logicGo.transform.parent);
        Assert.True(piece.transform.position.magnitude > 1f);
        Assert.NotEqual(Quaternion.identity, follow.transform.rotation);
    }
}
