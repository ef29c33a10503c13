using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;
using Xunit;

public class SkillTests : GameTest
{
    [Fact]
    public void InitRegistersEveryConfigOnce()
    {
        Fight();
        List<string> errors = new List<string>();
        Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Error) errors.Add(message); };
        ParseSkillTxt parse = ParseSkillTxt.Instance;
        SkillConfigBase_Abs config = parse.GetConfig("20000035");

        parse.Init();

        Assert.Same(config, parse.GetConfig("20000035"));
        Assert.Empty(errors);
        foreach (string id in new[] { "20000021", "20000047", "20000118", "200001", "200002", "200003", "100053", "300012" })
        {
            Assert.NotNull(parse.GetConfig(id));
            Assert.NotNull(parse.GetRuneSkillData(id));
        }
        Assert.Null(parse.GetConfig("20000095"));
        Assert.Equal(ConditionType.Reborn, parse.PassiveSkillConfig.Dic["100053"].Type);
        Assert.Equal(ConditionType.BeKillByPlayer, parse.PassiveSkillConfig.Dic["200002"].Type);
        Assert.Equal(ConditionType.DivisionSelf, parse.PassiveSkillConfig.Dic["300009"].Type);
    }

    [Fact]
    public void ACastRunsItsTriggersInTheOrderTheirConditionsSet()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl monster = Monster(1, new Vector3(0, 0, 30));
        SkillMain main = ParseSkillTxt.Instance.GetSkillMain(hero.OwnerID, "20000035");
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero, monster.OwnerID, SkillTargetEnum.Enemy);

        main.Start(target);
        SubSkillBase first = hero.SkillComponent.RunningList[0];
        Host.Run(3);

        Assert.True(hero.Animator.GetCurrentAnimatorStateInfo(0).IsName("Shoot"));
        Assert.Null(first.Fx);
        Host.Run(10);
        Assert.NotNull(first.Fx);
        Vector3 fxPos = first.Fx.transform.position;
        Host.Run(5);
        Assert.True(first.Fx.transform.position.z > fxPos.z);
        Host.RunUntil(() => hero.SkillComponent.RunningList.Count == 0, 300);
        main.OnUpdate();
        Assert.True(main.IsEnd);
        Assert.All(first.Triggers, t => Assert.Equal(TriggerState.End, t.TriggerState));
    }

    [Fact]
    public void AHeroCastsByItselfAndItsProjectilesDamageTheEnemy()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl monster = Monster(33, new Vector3(0, 0, 4));
        int hp = monster.Health;

        hero.SkillComponent.AddSkill("20000035", true);
        Host.Run(40);

        int damage = hp - monster.Health;
        Assert.True(damage > 0);
        Assert.Equal(0, damage % (int)FightTools.GetDamage(DamageType.AttackPercent, hero, monster, 3));
        Assert.True(hero.SkillComponent.InSkillCD("20000035"));
    }

    [Fact]
    public void NoCastWhileTheCasterIsStunnedOrTheFightIsPaused()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl monster = Monster(1, new Vector3(0, 0, 4));
        int hp = monster.Health;
        hero.RPC_BuffAdd("stun", new SkillEffect { effectType = SkillEffectType.Stun, effectTime = 5 });

        hero.SkillComponent.AddSkill("20000035", true);
        Host.Run(40);
        Assert.Equal(hp, monster.Health);

        hero.BuffManager.RemoveBuffByType(SkillEffectType.Stun);
        GameModeManager.Instance.GameMode.SetModeState(GameModeBase.ModeState.End);
        Host.Run(40);
        Assert.Equal(hp, monster.Health);
    }

    [Fact]
    public void ACharacterDiesOnceWhenItsHealthReachesZero()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl monster = Monster(1, new Vector3(0, 0, 4));
        int died = 0;
        RoomDataManager.instance.Notify.add<string>(RoomProtocal.UpdatePlayer_Died, id => died++);

        monster.OnDamage(monster.Health - 1, hero.OwnerID);
        Assert.False(monster.HasDead);
        monster.OnDamage(5, hero.OwnerID);
        monster.OnDamage(5, hero.OwnerID);

        Assert.True(monster.HasDead);
        Assert.Equal(0, monster.Health);
        Assert.Equal(1, died);
        Assert.Null(RoomDataManager.instance.GetPlayerCtrl(monster.OwnerID));
    }

    [Fact]
    public void ConditionsGateByTimeAnimationEventAndBroadcast()
    {
        PlayerCtrl hero = Fight();
        SkillTriggerCondition_Time time = new SkillTriggerCondition_Time(0.5f);
        SkillTriggerCondition_AnimaFinish anim = new SkillTriggerCondition_AnimaFinish(hero, "StartAttack");
        EventNotifyBase<ushort> notify = new EventNotifyBase<ushort>();
        SkillTriggerCondition_Broadcast broadcast = new SkillTriggerCondition_Broadcast(notify);
        SkillTriggerCondition_BroadCondition key = new SkillTriggerCondition_BroadCondition(notify, "PlayAnim");

        for (int i = 0; i < 14; i++)
        {
            Host.Step();
            time.OnUpdate();
        }
        Assert.False(time.CheckCondition());
        Host.Step();
        time.OnUpdate();
        Assert.True(time.CheckCondition());

        hero.Notify.broadcast<string>(EventT.EventID.ON_ANIM_END, "EndAttack");
        Assert.False(anim.CheckCondition());
        hero.Notify.broadcast<string>(EventT.EventID.ON_ANIM_END, "StartAttack");
        Assert.True(anim.CheckCondition());

        Assert.False(broadcast.CheckCondition());
        notify.broadcast(EventT.EventID.SKILLTRIGGER_ON_START);
        Assert.True(broadcast.CheckCondition());

        notify.broadcast<string>(EventT.EventID.SKILLTRIGGER_BROADCAST, "PlayAnim");
        Assert.True(key.CheckCondition());
        notify.broadcast<string>(EventT.EventID.SKILLTRIGGER_BROADCAST, "Other");
        Assert.False(key.CheckCondition());
    }
}
