using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each kind of active skill, cast through its own SkillMain at an enemy with the frame loop run
/// until it ends.
/// </summary>
public class SkillKindTests : GameTest
{
    private PlayerCtrl _hero;

    /// <summary>
    /// The fight with a tough slime (no skills of its own) at pos.
    /// </summary>
    private PlayerCtrl Arena(Vector3 pos, int id = 1022)
    {
        _hero = Fight();
        PlayerCtrl enemy = Enemy(id, pos);
        // one frame: both land on the level's ground
        Host.Step();
        return enemy;
    }

    /// <summary>
    /// A tough Zombie that comes at the hero from 6 units over the guide level's ground and stands where its
    /// chase stops.
    /// </summary>
    private PlayerCtrl Came()
    {
        _hero = Fight();
        SceneManager.LoadSceneAsync("Level0_Guide");
        AstarPath.active.Scan();
        PlayerCtrl zombie = Enemy(1, new Vector3(6, 0, 0));
        Assert.True(Host.RunUntil(() => zombie.GetComponent<AIPathComponent>().reachedEndOfPath, 300));
        return zombie;
    }

    private static PlayerCtrl Enemy(int id, Vector3 pos)
    {
        return RoomDataManager.instance.CreateMonster(RefMonsterList.Instance.Get(id), pos, Vector3.zero, 100000);
    }

    private static SkillMain Start(CharacterBaseCtrl caster, string id, CharacterBaseCtrl target)
    {
        SkillMain main = ParseSkillTxt.Instance.GetSkillMain(caster.OwnerID, id);
        main.Start(new SkillTarget(Vector3.zero, Vector3.zero, target.OwnerID, SkillTargetEnum.Enemy) { TargerPos = target.SelfTrans.position });
        return main;
    }

    private static bool Cast(CharacterBaseCtrl caster, string id, CharacterBaseCtrl target)
    {
        SkillMain main = Start(caster, id, target);
        for (int i = 0; i < 900 && !main.IsEnd; i++)
        {
            Host.Step();
            main.OnUpdate();
        }
        return main.IsEnd;
    }

    /// <summary>
    /// A strike given to the hero as the pick panels give it reaches a monster that came at the hero.
    /// </summary>
    [Theory]
    [InlineData("20000043")]
    [InlineData("20000047")]
    [InlineData("20000048")]
    [InlineData("20000050")]
    [InlineData("20000053")]
    [InlineData("20000064")]
    [InlineData("20000074")]
    [InlineData("20000079")]
    [InlineData("20000084")]
    [InlineData("20000085")]
    [InlineData("20000086")]
    [InlineData("20000091")]
    [InlineData("20000092")]
    [InlineData("20000097")]
    [InlineData("20000103")]
    [InlineData("20000111")]
    [InlineData("20000028")]
    [InlineData("20000057")]
    public void AStrikeGivenToTheHeroHitsAMonsterThatCameAtIt(string id)
    {
        PlayerCtrl enemy = Came();
        _hero.SkillComponent.AddSkill(id, true);

        Assert.True(Host.RunUntil(() => enemy.Health < 100000, 600));
        Assert.True(Host.RunUntil(() => _hero.SkillComponent.RunningList.Count == 0, 600));
        Assert.False(_hero.MoveHolding);
    }

    /// <summary>
    /// A shot given to the hero flies at the monster it is cast at, whichever side that stands on;
    /// a barrage leaves from the hero's shoot point, toward where the hero faces as it casts.
    /// </summary>
    [Theory]
    [InlineData("20000058", 30)]
    [InlineData("20000041", 900)]
    public void AShotGivenToTheHeroFliesAtItsTarget(string id, int frames)
    {
        PlayerCtrl enemy = Arena(new Vector3(6, 0, 0));
        _hero.SkillComponent.AddSkill(id, true);

        Assert.True(Host.RunUntil(() => enemy.Health < 100000, frames));
    }

    /// <summary>
    /// 20000027 sets a camera shake on its hit: the hit on a monster that came at the hero shakes.
    /// </summary>
    [Fact]
    public void AHitWithAShakeShakesTheCamera()
    {
        PlayerCtrl enemy = Came();
        _hero.SkillComponent.AddSkill("20000027", true);

        // its first cast waits its cooldown of 25 s
        Assert.True(Host.RunUntil(() => enemy.Health < 100000, 900));
        Host.Step();

        Assert.NotEqual(Vector3.zero, GameCamera.instance.shake_T.localPosition);
    }

    [Theory]
    [InlineData("20000058", SkillEffectType.Freeze)]
    [InlineData("20000060", SkillEffectType.Imprison)]
    [InlineData("20000060", SkillEffectType.PoisonDot)]
    [InlineData("20000117", SkillEffectType.Stun)]
    public void AHitLandsItsBuffs(string id, SkillEffectType buff)
    {
        PlayerCtrl enemy = Came();

        Assert.True(Cast(_hero, id, enemy));

        Assert.True(enemy.BuffManager.HaveBuff(buff));
    }

    /// <summary>
    /// Areas, projectiles (line, follow, rebound), drops and lobbed shots, rings, orbits and lines, each
    /// cast at an enemy at its distance: the skill ends and the enemy loses health.
    /// </summary>
    [Theory]
    [InlineData("20000041", 5)]
    [InlineData("20000042", 5)]
    [InlineData("20000044", 5)]
    [InlineData("20000045", 5)]
    [InlineData("20000078", 5)]
    [InlineData("20000100", 5)]
    [InlineData("20000102", 5)]
    [InlineData("20000075", 2)]
    [InlineData("20000089", 2)]
    [InlineData("20000090", 2)]
    [InlineData("20000112", 2)]
    [InlineData("20000118", 2)]
    [InlineData("20000064", 2)]
    [InlineData("20000065", 2)]
    [InlineData("20000117", 2)]
    [InlineData("20000057", 5)]
    [InlineData("20000058", 3)]
    [InlineData("20000060", 3)]
    [InlineData("20000024", 3)]
    [InlineData("20000025", 3)]
    [InlineData("20000026", 3)]
    [InlineData("20000027", 3)]
    [InlineData("20000028", 5)]
    public void AnAreaProjectileDropOrRingHitsTheEnemyAndEnds(string id, float distance)
    {
        PlayerCtrl enemy = Arena(new Vector3(0, 0, distance));

        Assert.True(Cast(_hero, id, enemy));

        Assert.True(enemy.Health < 100000);
    }

    [Fact]
    public void TheVortexLinesLeaveTheSceneOnTheirOwnTime()
    {
        PlayerCtrl enemy = Arena(new Vector3(0, 0, 2));

        Assert.True(Cast(_hero, "20000065", enemy));
        Host.Run(90);

        Assert.DoesNotContain(Object.FindObjectsOfType<Collider>(), c => c.name == "Effect_109054");
    }

    [Theory]
    [InlineData("20000037")]
    [InlineData("20000076")]
    [InlineData("20000049")]
    [InlineData("20000081")]
    [InlineData("20000077")]
    [InlineData("20000088")]
    [InlineData("20000001")]
    public void AMovementSkillMovesTheCasterAndTakesItsBuffsOff(string id)
    {
        PlayerCtrl enemy = Arena(new Vector3(0, 0, 8));

        Assert.True(Cast(_hero, id, enemy));

        Assert.True(_hero.SelfTrans.position.magnitude > 1f);
        Assert.False(_hero.BuffManager.HaveBuff(SkillEffectType.ImmuneDeBuff));
        Assert.False(_hero.BuffManager.HaveBuff(SkillEffectType.SpeedUp));
    }

    [Fact]
    public void AGrowSkillScalesTheCasterUp()
    {
        PlayerCtrl enemy = Arena(new Vector3(0, 0, 3));

        Assert.True(Cast(_hero, "20000046", enemy));

        Assert.True(_hero.SelfTrans.localScale.x > 1f);
    }

    /// <summary>
    /// The hero (caster 0) or a splitter (40, whose Extend lists two monsters) summons: the
    /// caster's side grows by the count.
    /// </summary>
    [Theory]
    [InlineData("20000051", 0, 1)]
    [InlineData("20000056", 0, 1)]
    [InlineData("20000080", 0, 1)]
    [InlineData("20000116", 0, 2)]
    [InlineData("20000083", 40, 2)]
    [InlineData("20000003", 40, 2)]
    public void ASummonAddsCharactersToTheCastersSide(string id, int casterId, int count)
    {
        PlayerCtrl enemy = Arena(new Vector3(0, 0, 5));
        PlayerCtrl caster = casterId == 0 ? _hero : Enemy(casterId, new Vector3(0, 0, -5));
        PlayerCtrl target = casterId == 0 ? enemy : _hero;
        int before = RoomDataManager.instance.GetTeamPlayerCtrl(caster.SideID).Count;

        Assert.True(Cast(caster, id, target));

        Assert.Equal(before + count, RoomDataManager.instance.GetTeamPlayerCtrl(caster.SideID).Count);
    }

    /// <summary>
    /// The hero's summons (minion, zombie, bee or spider, skeleton) attack a monster that came at the hero.
    /// </summary>
    [Theory]
    [InlineData("20000051")]
    [InlineData("20000056")]
    [InlineData("20000080")]
    [InlineData("20000116")]
    public void TheHerosSummonsHurtAMonsterThatCameAtTheHero(string id)
    {
        PlayerCtrl enemy = Came();

        Assert.True(Cast(_hero, id, enemy));

        Assert.True(Host.RunUntil(() => enemy.Health < 100000, 900));
    }

    [Fact]
    public void AGhostIsSummonedCastsItsSkillAndGoes()
    {
        PlayerCtrl enemy = Arena(new Vector3(0, 0, 5));
        List<string> died = new List<string>();
        RoomDataManager.instance.Notify.add<string>(RoomProtocal.UpdatePlayer_Died, died.Add);

        Assert.True(Cast(_hero, "20000036", enemy));

        Assert.True(enemy.Health < 100000);
        Assert.Contains(died, id => id.StartsWith("Ghost_"));
    }

    [Fact]
    public void ABossSummonsWhileUnderItsLimitAndAgainWhenASummonDies()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl boss = Monster(33, new Vector3(0, 0, 4));
        ConditionSummonNumLimit limit = new ConditionSummonNumLimit("1|20000051");
        Assert.True(limit.CheckCondition(boss));

        Assert.True(Host.RunUntil(() => RoomDataManager.instance.GetTeamPlayerCtrl(boss.SideID).Count == 2, 600));
        Host.Run(60);
        Assert.False(limit.CheckCondition(boss));
        PlayerCtrl minion = RoomDataManager.instance.GetTeamPlayerCtrl(boss.SideID).Find(p => p != boss);
        minion.OnDamage(minion.Health, hero.OwnerID);
        Assert.True(limit.CheckCondition(boss));
    }

    [Fact]
    public void TheBeamDrainsTheTargetAndHealsTheCasterByTheDrain()
    {
        PlayerCtrl enemy = Arena(new Vector3(0, 0, 3));
        _hero.OnDamage(90, enemy.OwnerID);

        Assert.True(Cast(_hero, "20000059", enemy));

        Assert.True(_hero.Health > 10);
        Assert.True(100000 - enemy.Health >= _hero.Health - 10);
    }

    /// <summary>
    /// Monster skills cast at the hero by a monster that came at it: a hit (the hero loses health) or a charge or
    /// blink (the monster moves).
    /// </summary>
    [Theory]
    [InlineData("20000021")]
    [InlineData("20000022")]
    [InlineData("20000023")]
    [InlineData("20000001")]
    public void AnEnemySkillHitsTheHeroOrMovesTheMonster(string id)
    {
        PlayerCtrl monster = Came();
        Vector3 at = monster.SelfTrans.position;

        Assert.True(Cast(monster, id, _hero));

        Assert.True(_hero.Health < 100 || monster.SelfTrans.position != at);
    }

    [Fact]
    public void AProjectileEndsWhenItsHitCountReachesZero()
    {
        PlayerCtrl enemy = Arena(new Vector3(2, 0, 0));
        Start(_hero, "20000062", enemy);
        SubSkillBase toEnemy = _hero.SkillComponent.RunningList.Find(s => s.SubSkillId == "200000620");

        Assert.True(Host.RunUntil(() => enemy.Health < 100000, 60));
        Host.Run(2);

        Assert.DoesNotContain(toEnemy, _hero.SkillComponent.RunningList);
        Assert.True(_hero.SkillComponent.RunningList.Count > 0);
    }

    /// <summary>
    /// Follows the first sub-skill's effect until the sub-skill ends: how often it turns back
    /// along x, and how far it got from the caster.
    /// </summary>
    private (int turns, float reach) Follow(SubSkillBase sub)
    {
        int turns = 0;
        float lastX = 0, reach = 0;
        Host.RunUntil(() =>
        {
            if (sub.Fx != null && sub.Fx.activeSelf)
            {
                float x = sub.Fx.transform.forward.x;
                turns += lastX * x < -0.5f ? 1 : 0;
                lastX = x;
                reach = Mathf.Max(reach, Mathf.Abs(sub.Fx.transform.position.x));
            }
            return !_hero.SkillComponent.RunningList.Contains(sub);
        }, 900);
        return (turns, reach);
    }

    [Fact]
    public void ALineProjectileEndsWhenItsDistanceIsSpent()
    {
        PlayerCtrl enemy = Arena(new Vector3(60, 0, 0));
        Start(_hero, "20000035", enemy);

        (int turns, float reach) = Follow(_hero.SkillComponent.RunningList[0]);

        Assert.Equal(0, turns);
        Assert.InRange(reach, 0.8f * ParseSkillTxt.Instance.GetRuneSkillData("20000035").Distance, ParseSkillTxt.Instance.GetRuneSkillData("20000035").Distance + 1);
    }

    [Fact]
    public void AReflectProjectileReboundsOffWallsUntilItsReboundsAreSpent()
    {
        PlayerCtrl enemy = Arena(new Vector3(30, 0, 0));
        foreach (float x in new[] { 3f, -3f })
        {
            GameObject wall = new GameObject("Wall");
            wall.layer = (int)GameLayer.Wall;
            wall.transform.position = new Vector3(x, 0, 0);
            wall.AddComponent<BoxCollider>().size = new Vector3(1, 10, 40);
        }
        Start(_hero, "20000078", enemy);

        (int turns, float reach) = Follow(_hero.SkillComponent.RunningList[0]);

        // Three rebounds (FlyParam_Reflect's count), well before its distance of 40: the fourth
        // wall ends it.
        Assert.Equal(3, turns);
        Assert.True(reach < 3);
        Assert.Equal(100000, enemy.Health);
    }

    [Fact]
    public void AFollowProjectileTurnsToItsTarget()
    {
        PlayerCtrl enemy = Arena(new Vector3(0, 0, 8));
        Start(_hero, "20000042", enemy);
        Assert.True(Host.RunUntil(() => _hero.SkillComponent.RunningList.Exists(s => s.Fx != null && s.Fx.name.Contains("projectile")), 120));

        enemy.SelfTrans.position = new Vector3(6, 0, 4);
        Assert.True(Host.RunUntil(() => enemy.Health < 100000, 200));
    }

    /// <summary>
    /// Every active config in the build (the passives aside), cast from the hero at an enemy.
    /// </summary>
    [Fact]
    public void EveryActiveConfigCastsToItsEnd()
    {
        Fight();
        List<string> ids = new List<string>(ParseSkillTxt.Instance.RuneSkillDic.Keys).FindAll(id => ParseSkillTxt.Instance.PassiveSkillConfig.Get(id) == null);
        Assert.Equal(72, ids.Count);
        foreach (string id in ids)
        {
            Host.Reset();
            PlayerCtrl enemy = Arena(new Vector3(0, 0, 3));
            Assert.True(Cast(_hero, id, enemy), id);
        }
    }

    /// <summary>
    /// The hero's dash (20000076) is cut off when the hero dies: revived, the hero stays where it stands.
    /// </summary>
    [Fact]
    public void ADashCutOffByDeathDoesNotGoOnAfterTheRevive()
    {
        PlayerCtrl enemy = Arena(new Vector3(0, 0, 8));
        _hero.SkillComponent.AddSkill("20000076", true);
        Assert.True(Host.RunUntil(() => _hero.SelfTrans.position.z > 1, 900));

        _hero.OnDamage(_hero.Health, enemy.OwnerID);
        _hero.Reborn();
        Vector3 at = _hero.SelfTrans.position;
        Host.Run(20);

        Assert.Equal(at, _hero.SelfTrans.position);
    }
}
