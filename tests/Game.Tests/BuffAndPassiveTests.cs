/*
 * Exercises buffs, passives and skills on a hero made by Fight(). SkillEffects are added straight
 * through RPC_BuffAdd, and the host is stepped to watch stacking, ticks and expiry. Results are
 * read back from the hero or a monster: attack, health, speed, model visibility, the skill lists
 * or the counts of orbiting blades. Monsters come from Monster(id, position) or
 * RoomDataManager.CreateMonster. Kills go through OnDamage with the hero's OwnerID as the source.
 */
using System.Collections.Generic;
using System.Linq;
using SkillTrigger;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BuffAndPassiveTests : GameTest
{
    [Fact]
    public void AnAttackBuffStacksToItsMaximumAndExpires()
    {
        PlayerCtrl hero = Fight();
        SkillEffect effect = new SkillEffect { effectType = SkillEffectType.AddAttack, effectValue = 0.5f, effectTime = 1, SuperpositionMax = 2, shoterID = hero.OwnerID };

        // The hero's attack is 10, so one stack of 0.5 gives 10 × 1.5 = 15.
        hero.RPC_BuffAdd("attack", effect);
        Assert.Equal(15f, hero.Attack);
        hero.RPC_BuffAdd("attack", effect);
        // The third add goes past SuperpositionMax 2, so the count stays at 2 and the attack at 10
        // × (1 + 2 × 0.5) = 20.
        hero.RPC_BuffAdd("attack", effect);
        Assert.Equal(20f, hero.Attack);
        Assert.Equal(2, hero.BuffManager.GetBuff(SkillEffectType.AddAttack).CurSuperpositionCount);

        // After 32 steps the one-second buff has ended, both stacks are gone and the attack is
        // back to 10.
        Host.Run(32);
        Assert.Equal(10f, hero.Attack);
        Assert.False(hero.BuffManager.HaveBuff(SkillEffectType.AddAttack));
    }

    [Fact]
    public void APoisonTicksAtItsIntervalUntilItEnds()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl monster = Monster(33, new Vector3(0, 0, 10));
        int hp = monster.Health;
        // Fixed damage of 7 every 0.5 seconds for 2 seconds is four ticks, 4 × 7 = 28; after 16
        // steps only the first tick has landed.
        monster.RPC_BuffAdd("poison", new SkillEffect { effectType = SkillEffectType.PoisonDot, damageType = DamageType.Fixed, effectValue = 7, effectInterval = 0.5f, effectTime = 2, shoterID = hero.OwnerID });

        Host.Run(16);
        Assert.Equal(hp - 7, monster.Health);
        Host.Run(60);
        Assert.Equal(hp - 28, monster.Health);
    }

    [Fact]
    public void ImmunityRefusesDebuffsButNotBuffs()
    {
        PlayerCtrl hero = Fight();
        hero.RPC_BuffAdd("immune", new SkillEffect { effectType = SkillEffectType.ImmuneDeBuff, shoterID = hero.OwnerID });

        // The stun is a debuff and is refused, so the hero is not controlled. The speed-up is a
        // buff and gets through, which the raised MoveSpeed of 7.5 shows.
        hero.RPC_BuffAdd("stun", new SkillEffect { effectType = SkillEffectType.Stun, effectTime = 2 });
        hero.RPC_BuffAdd("speed", new SkillEffect { effectType = SkillEffectType.SpeedUp, effectValue = 0.5f, effectTime = 2 });

        Assert.False(hero.BuffManager.IsControlled());
        Assert.Equal(7.5f, hero.MoveSpeed);
    }

    [Fact]
    public void BecomingAChickenSwapsTheModelAndHalvesTheAttackUntilItEnds()
    {
        PlayerCtrl hero = Fight();
        hero.RPC_BuffAdd("chicken", new SkillEffect { effectType = SkillEffectType.BecomeChicken, effectTime = 1, shoterID = hero.OwnerID });

        Assert.False(hero.modelEntity.gameObject.activeSelf);
        // The chicken halves the stored attack from 10 to 5 and hides the model; both come back
        // once it ends.
        Assert.Equal(5, hero.ppData.Attack);
        Host.Run(32);
        Assert.True(hero.modelEntity.gameObject.activeSelf);
        Assert.Equal(10, hero.ppData.Attack);
    }

    [Fact]
    public void ARebornPassiveRunsWhenLearnedAndGrantsItsSkill()
    {
        PlayerCtrl hero = Fight();

        hero.SkillComponent.AddSkill("100053", true);
        // Two steps let the learned passive run and grant its active skill 20000057.
        Host.Run(2);

        Assert.Contains(hero.SkillComponent.PassiveSkills, p => p.SkillId == "100053");
        Assert.Contains(hero.SkillComponent.ActiveSkills, s => s.SkillId == "20000057");
    }

    [Fact]
    public void AMonsterKilledByTheHeroSplitsInTwo()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl splitter = Monster(40, new Vector3(0, 0, 8));

        // Damage equal to its whole health kills the monster in one hit, with the hero named as
        // the killer.
        splitter.OnDamage(splitter.Health, hero.OwnerID);
        Host.Run(2);

        // Counted as enemies of the player team; each must stand within 4 units of (0, 0, 8), the
        // spot of the kill.
        Assert.Equal(2, RoomDataManager.instance.GetEnemiesByTeamID(RoomDataManager.PlayerTeam).Count);
        Assert.Contains(RoomDataManager.instance.GetEnemiesByTeamID(RoomDataManager.PlayerTeam), m => m.ppData.MonsterId == 53);
        Assert.All(RoomDataManager.instance.GetEnemiesByTeamID(RoomDataManager.PlayerTeam), m => Assert.InRange(Vector3.Distance(m.SelfTrans.position, new Vector3(0, 0, 8)), 0f, 4f));
    }

    [Fact]
    public void EachPickablePassiveGrantsItsOwnSkill()
    {
        PlayerCtrl hero = Fight();
        // All eight must exist in the passive table. 100059 is not among them, yet it is expected
        // in the passive list once they are learned.
        string[] passives = { "100053", "100054", "100055", "100056", "100057", "100058", "100060", "100061" };

        foreach (string id in passives)
        {
            Assert.NotNull(RefPassiveDataList.Instance.Get(id));
            hero.SkillComponent.AddSkill(id, true);
        }
        Host.Run(2);

        foreach (string id in new[] { "20000057", "20000058", "20000059", "20000060", "20000061", "20000062", "20000064", "20000065" })
        {
            Assert.Contains(hero.SkillComponent.ActiveSkills, s => s.SkillId == id);
        }
        Assert.Contains(hero.SkillComponent.PassiveSkills, p => p.SkillId == "100059");
        GameDataManager.RoomType = RoomType.BlateSolo;
        // With the room type set to BlateSolo, this request to GetRandomPassives must give three
        // different ids.
        Assert.Equal(3, RefPassiveDataList.Instance.GetRandomPassives(new Dictionary<int, int> { { 14, 3 }, { 10, 3 } }).Distinct().Count());
    }

    [Fact]
    public void AKillBy100058sSkillCastsItAgainThrough100059()
    {
        PlayerCtrl hero = Fight();
        hero.SkillComponent.AddSkill("100058", true);
        Host.Run(2);
        PlayerCtrl monster = Monster(1, new Vector3(0, 0, 8));

        // The kill names skill 20000062 as its source. The passive 100059 that 100058 brings then
        // starts a new cast, so its SkillMain must exist and not have ended.
        monster.OnDamage(monster.Health, hero.OwnerID, null, 20000062);

        SkillMain recast = hero.SkillComponent.PassiveSkills.Find(p => p.SkillId == "100059").SkillMain;
        Assert.NotNull(recast);
        Assert.False(recast.IsEnd);
    }

    [Fact]
    public void MoreHeartsRaiseTheMaxHealthAndTheHealth()
    {
        PlayerCtrl hero = Fight();

        // An effectValue of 20 must take both the maximum and the current health to 120.
        hero.RPC_BuffAdd("heart", new SkillEffect { effectType = SkillEffectType.AddHeartCount, effectValue = 20, effectTime = -1, effectInterval = -1, shoterID = hero.OwnerID });

        Assert.Equal(120, hero.MaxHealth);
        Assert.Equal(120, hero.Health);
    }

    [Fact]
    public void AGrantedPassiveGoesWhenItsBuffEnds()
    {
        PlayerCtrl hero = Fight();

        // ObjStr names the passive to grant; it is in the list at once and leaves with the buff
        // within 32 steps.
        hero.RPC_BuffAdd("passive", new SkillEffect { effectType = SkillEffectType.AddPassiveSkill, ObjStr = "100059", effectTime = 1, effectInterval = -1, shoterID = hero.OwnerID });
        Assert.Contains(hero.SkillComponent.PassiveSkills, p => p.SkillId == "100059");
        Host.Run(32);

        Assert.DoesNotContain(hero.SkillComponent.PassiveSkills, p => p.SkillId == "100059");
    }

    [Fact]
    public void OrbitingBladesCutTheMonstersThatCome()
    {
        PlayerCtrl hero = Fight();
        SceneManager.LoadSceneAsync("Level1_1");
        AstarPath.active.Scan();
        PlayerCtrl monster = Monster(1022, new Vector3(0, 0, 8));
        int hp = monster.Health;

        hero.RPC_BuffAdd("blades", new SkillEffect { effectType = SkillEffectType.AddWeapon_1, effectValue = 3, effectTime = -1, effectInterval = -1, SuperpositionMax = 1, shoterID = hero.OwnerID });
        hero.RPC_BuffAdd("inner", new SkillEffect { effectType = SkillEffectType.AddWeapon_2, effectValue = 2, effectTime = -1, effectInterval = -1, SuperpositionMax = 1, shoterID = hero.OwnerID });

        // Passes once the blades have cut the monster within 300 steps.
        Assert.True(Host.RunUntil(() => monster.Health < hp, 300));
    }

    [Fact]
    public void TheBladesABuffAddsGoWhenItEnds()
    {
        PlayerCtrl hero = Fight();
        SkillComponent_Normal skills = (SkillComponent_Normal)hero.SkillComponent;
        SkillEffect outer = new SkillEffect { effectType = SkillEffectType.AddWeapon_1, effectValue = 2, effectTime = 1, effectInterval = -1, SuperpositionMax = 2, shoterID = hero.OwnerID };

        // Two stacks of effectValue 2 give four outer blades; the inner buff of 2 gives two inner
        // ones.
        hero.RPC_BuffAdd("blades", outer);
        hero.RPC_BuffAdd("blades", outer);
        hero.RPC_BuffAdd("inner", new SkillEffect { effectType = SkillEffectType.AddWeapon_2, effectValue = 2, effectTime = 1, effectInterval = -1, SuperpositionMax = 1, shoterID = hero.OwnerID });
        Assert.Equal(4, skills.Around_Outside.Count);
        Assert.Equal(2, skills.Around_Inside.Count);
        // Both buffs last one second, so after 32 steps they have ended and every blade they added
        // is gone.
        Host.Run(32);

        Assert.Equal(0, skills.Around_Outside.Count);
        Assert.Equal(0, skills.Around_Inside.Count);
    }

    /// <summary>
    /// The jump (20000081) lands on a tough slime: the landing hit and the six bullets each take the
    /// hero's attack.
    /// </summary>
    [Fact]
    public void TheJumpsLandingHitsTheEnemyItLandsOn()
    {
        PlayerCtrl hero = Fight();
        // A health of 100000 keeps the slime alive through every hit, so the whole loss can be
        // read.
        PlayerCtrl enemy = RoomDataManager.instance.CreateMonster(RefMonsterList.Instance.Get(1022), new Vector3(0, 0, 5), Vector3.zero, 100000);
        Host.Step();
        SkillMain main = ParseSkillTxt.Instance.GetSkillMain(hero.OwnerID, Skill_20000081.ID);
        main.Start(new SkillTarget(Vector3.zero, Vector3.zero, enemy.OwnerID, SkillTargetEnum.Enemy) { TargerPos = enemy.SelfTrans.position });

        // The skill is driven by hand: each host step is followed by main.OnUpdate, until it ends
        // or 300 rounds pass.
        for (int i = 0; i < 300 && !main.IsEnd; i++)
        {
            Host.Step();
            main.OnUpdate();
        }

        Assert.True(main.IsEnd);
        // Seven hits, the landing and six bullets, at the hero's attack of 10 take 7 × 10 = 70.
        Assert.Equal(100000 - 70, enemy.Health);
    }

    [Fact]
    public void BloodRageSpinsTheOuterBladesFasterAsHealthFalls()
    {
        PlayerCtrl hero = Fight();
        hero.OnDamage(50, "Monster_1");
        hero.RPC_BuffAdd("blades", new SkillEffect { effectType = SkillEffectType.AddWeapon_1, effectValue = 1, effectTime = -1, effectInterval = -1, SuperpositionMax = 1, shoterID = hero.OwnerID });
        hero.RPC_BuffAdd("rage", new SkillEffect { effectType = SkillEffectType.BloodRage, effectValue = 1, effectTime = -1, effectInterval = 0.1f, SuperpositionMax = 1, shoterID = hero.OwnerID });
        // Four steps let the blade appear before its offset from the hero is taken.
        Host.Run(4);
        Transform blade = GameObject.Find("Effect_Knife_1").transform;
        Vector3 from = blade.position - hero.SelfTrans.position;

        Host.Run(30);

        // 180 degrees a second, half again at half health: a quarter turn past the opposite side
        Assert.InRange(Vector3.Angle(from, blade.position - hero.SelfTrans.position), 80f, 100f);
    }

    [Fact]
    public void BecomingASheepShowsTheSheepUntilItEnds()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl monster = Monster(1, new Vector3(0, 0, 8));

        monster.RPC_BuffAdd("sheep", new SkillEffect { effectType = SkillEffectType.BecomeSheep, effectTime = 1, effectInterval = -1, shoterID = hero.OwnerID });

        SheepLogic sheep = monster.GetComponentInChildren<SheepLogic>();
        Assert.NotNull(sheep);
        // While the monster is a sheep, its Animator is the sheep's. Afterwards it is the model's
        // again, and the SheepFrom state count is back to zero.
        Assert.Same(sheep.Animator, monster.Animator);
        Host.Run(32);
        Assert.True(monster.modelEntity.gameObject.activeSelf);
        Assert.Same(monster.modelEntity.Animator, monster.Animator);
        Assert.Equal(0, monster.playerStateNum[(int)PlayerStateEnum.SheepFrom]);
    }
}
