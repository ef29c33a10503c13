using SkillTrigger;
using UnityEngine;
using Xunit;

public class BuffAndPassiveTests : GameTest
{
    [Fact]
    public void AnAttackBuffStacksToItsMaximumAndExpires()
    {
        PlayerCtrl hero = Fight();
        SkillEffect effect = new SkillEffect { effectType = SkillEffectType.AddAttack, effectValue = 0.5f, effectTime = 1, SuperpositionMax = 2, shoterID = hero.OwnerID };

        hero.RPC_BuffAdd("attack", effect);
        Assert.Equal(15f, hero.Attack);
        hero.RPC_BuffAdd("attack", effect);
        hero.RPC_BuffAdd("attack", effect);
        Assert.Equal(20f, hero.Attack);
        Assert.Equal(2, hero.BuffManager.GetBuff(SkillEffectType.AddAttack).CurSuperpositionCount);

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
        Host.Run(2);

        Assert.Contains(hero.SkillComponent.PassiveSkills, p => p.SkillId == "100053");
        Assert.Contains(hero.SkillComponent.ActiveSkills, s => s.SkillId == "20000057");
    }

    [Fact]
    public void AMonsterKilledByTheHeroSplitsInTwo()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl splitter = Monster(40, new Vector3(0, 0, 8));

        splitter.OnDamage(splitter.Health, hero.OwnerID);
        Host.Run(2);

        Assert.Equal(2, RoomDataManager.instance.GetEnemiesByTeamID(RoomDataManager.PlayerTeam).Count);
        Assert.Contains(RoomDataManager.instance.GetEnemiesByTeamID(RoomDataManager.PlayerTeam), m => m.ppData.MonsterId == 53);
    }
}
