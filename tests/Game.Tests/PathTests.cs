/*
 * Each test loads the TestWalls scene, scans the A* graph, places the hero and spawns monster 53
 * to chase it. Chase must run first, because it sets _hero, which the assertions read.
 */
using Pathfinding;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Monsters chase the hero on A* paths over the level's walkable ground (Scenes/TestWalls: a wall across the
/// middle, a walled pen around (10, 10)).
/// </summary>
public class PathTests : GameTest
{
    private PlayerCtrl _hero;

    private PlayerCtrl Chase(Vector3 heroPos, Vector3 monsterPos)
    {
        _hero = Fight();
        SceneManager.LoadSceneAsync("TestWalls");
        AstarPath.active.Scan();
        _hero.transform.position = heroPos;
        return Monster(53, monsterPos);
    }

    [Fact]
    public void AMonsterWalksAroundTheWallToTheHero()
    {
        Vector3 heroPos = new Vector3(0, 1.69f, 6);
        PlayerCtrl monster = Chase(heroPos, new Vector3(0, 1.69f, -6));
        float widest = 0;
        bool through = false;
        Assert.True(Host.RunUntil(() =>
        {
            Vector3 p = monster.transform.position;
            widest = Mathf.Max(widest, Mathf.Abs(p.x));
            // Marks any frame spent near z 0 with |x| under 8.4, which is a crossing through the
            // wall rather than around its end.
            through |= Mathf.Abs(p.z) < 1f && Mathf.Abs(p.x) < 8.4f;
            return monster.GetComponent<AIPathComponent>().reachedEndOfPath;
        }, 300));

        // the bodies (colliders) meet
        float stop = ((CapsuleCollider)monster.CtrlController).radius + ((CapsuleCollider)_hero.CtrlController).radius;
        Assert.InRange(SkillTools.XZMagnitude(monster.transform.position, heroPos), stop - 0.2f, stop + 0.1f);
        Assert.True(widest > 8.4f);
        Assert.False(through);
        // The hero is never pushed by the monster.
        Assert.Equal(heroPos, _hero.transform.position);
    }

    [Fact]
    public void AMonsterStaysWhenTheHeroIsPennedIn()
    {
        Vector3 start = new Vector3(10, 1.69f, 0);
        PlayerCtrl monster = Chase(new Vector3(10, 1.69f, 10), start);
        Host.Run(60);

        Assert.Equal(start, monster.transform.position);
        // A path to the penned hero fails with an error, while a path to an open point succeeds,
        // so the monster stays put for lack of a path.
        Assert.True(monster.GetComponent<Seeker>().StartPath(start, _hero.transform.position, null).error);
        Assert.False(monster.GetComponent<Seeker>().StartPath(start, new Vector3(-10, 1.69f, 10), null).error);
    }
}
